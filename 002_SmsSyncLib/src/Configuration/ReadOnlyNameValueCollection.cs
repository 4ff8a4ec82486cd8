/*
 * Lets code in this assembly set the protected IsReadOnly flag, so a collection can be filled and
 * then locked.
 */
namespace SmsSyncLib.Configuration
{
    using System.Collections.Specialized;

    internal sealed class ReadOnlyNameValueCollection : NameValueCollection
    {
        internal new bool IsReadOnly
        {
            set
            {
                base.IsReadOnly = value;
            }
        }
    }
}
