using System;

namespace SmsSyncLib.ComponentModel 
{
    /// <devdoc>
    ///    <para>
    ///       The exception thrown when using invalid
    ///       arguments that are enumerators.
    ///    </para>
    /// </devdoc>
    public class InvalidEnumArgumentException : ArgumentException {
    
        public InvalidEnumArgumentException() : base() {
        }

        public InvalidEnumArgumentException(String message) : base(message) {
        }

        /// <devdoc>
        ///    <para>
        ///       Initializes a new instance of the <see cref='SmsSyncLib.ComponentModel.InvalidEnumArgumentException'/> class.
        ///    </para>
        /// </devdoc>
        public InvalidEnumArgumentException(String message, Exception innerException) : base(message, innerException) {
        }

        /// <summary>
        /// invalidValue is an int, so callers cast the enum. For example, ("type", 9,
        /// typeof(Month)) gives "The value of argument 'type' (9) is invalid for Enum type
        /// 'Month'.". argumentName also becomes ParamName.
        /// </summary>
        public InvalidEnumArgumentException(string argumentName, int invalidValue, Type enumClass) : base(string.Format("The value of argument '{0}' ({1}) is invalid for Enum type '{2}'.", argumentName, invalidValue.ToString(), enumClass.Name), argumentName) {
        }
    }
}
