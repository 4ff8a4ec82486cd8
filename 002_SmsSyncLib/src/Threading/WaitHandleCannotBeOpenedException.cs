/*
 * An ApplicationException subtype with only a parameterless constructor and no added members.
 */
namespace SmsSyncLib.Threading
{
    using System;

    public class WaitHandleCannotBeOpenedException : ApplicationException
    {
        public WaitHandleCannotBeOpenedException()
        {
        }
    }
}
