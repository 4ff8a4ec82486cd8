using System;
using Microsoft.Win32;

namespace SmsSyncLib.WindowsMobile.PocketOutlook.MessageInterception
{
    /// <summary>Represents a condition used to determine whether a message interceptor should intercept the message.</summary>

    public abstract class MessagingCondition
    {
        private bool caseSensitive;


        private MessagePropertyComparisonType comparisonType;


        private string comparisonValue;
        /// <summary>Occurs when the message condition is changed.</summary>

        /// <remarks>This event is for internal use only.</remarks>


        internal event ConditionChangedEventHandler OnChangeHandler;

        /// <summary>Initializes a new instance of the <see cref="MessagingCondition"/> class.</summary>


        protected MessagingCondition()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="MessagingCondition"/> class using the specified parameters.</summary>

        /// <param name="comparisonType">The type of comparison.</param>


        /// <param name="caseSensitive"><b>true</b> if comparison is case-sensitive; otherwise, <b>false</b>.</param>


        /// <param name="comparisonValue">The value used in the comparison.</param>
        /// <exception cref="System.ArgumentException">Cannot create a <see cref="MessagingCondition"/> with a comparisonType of StartsWith and a value of "".</exception>



        protected MessagingCondition(MessagePropertyComparisonType comparisonType, bool caseSensitive, string comparisonValue)
        {
            this.ComparisonType = comparisonType;



            this.CaseSensitive = caseSensitive;

            // A StartsWith condition with an empty value would match every string, so it is
            // rejected. ComparisonType and CaseSensitive have already been set through their
            // setters by this point.
            if (comparisonValue.CompareTo("") == 0 && comparisonType == MessagePropertyComparisonType.StartsWith)
            {
                throw new ArgumentException("Cannot create a MessagingCondition of comparisonType StartsWith and value \"\"", "comparisonValue");

            }
            this.ComparisonValue = comparisonValue;
        }

        /// <summary>When implemented by a derived class, causes the condition to update its configuration.</summary>

        /// <remarks>This method is for internal use only.</remarks>


        protected internal virtual void OnChange()
        {
            // The change event is raised only when a handler is subscribed.
            if (OnChangeHandler != null)

                OnChangeHandler();
        }

        /// <summary>
        /// Restores the condition from registry values. A value missing from the key leaves its
        /// field unchanged. Fields are set directly, so no change event fires.
        /// </summary>
        internal virtual void Read(RegistryKey key)
        {
            object value = key.GetValue("MatchType");
            if (value != null)

            {

                this.comparisonType = (MessagePropertyComparisonType)value;
            }
            value = key.GetValue("Value");

            if (value != null)

            {

                this.comparisonValue = value.ToString();

            }
            value = key.GetValue("CaseSensitive");
            if (value != null)
            {


                // Only a stored 1 means case-sensitive. Any other integer means case-insensitive.
                if (((int)value) == 1)
                {

                    this.caseSensitive = true;
                    return;
                }

                this.caseSensitive = false;
            }
        }

        internal virtual void Register(RegistryKey key)

        {

            // Nothing is written while the comparison value is null. Otherwise Value, MatchType
            // and CaseSensitive are all written together, so Read finds a complete set.
            if (this.comparisonValue != null)
            {


                key.SetValue("Value", this.comparisonValue);

                key.SetValue("MatchType", (int)this.comparisonType);

                key.SetValue("CaseSensitive", this.caseSensitive ? 1 : 0);
            }
        }

        /// <summary>Gets or sets a value indicating whether the comparison of <see cref="ComparisonValue"/> is case-sensitive.</summary>
        /// <value><b>true</b> if the comparison is case-sensitive; otherwise, <b>false</b>.</value>

        public bool CaseSensitive
        {
            get
            {
                return this.caseSensitive;
            }
            set
            {

                this.OnChange();

                this.caseSensitive = value;
            }
        }

        /// <summary>Gets or sets the type of comparison.</summary>
        /// <value>A <see cref="MessagePropertyComparisonType"/> that represents the type of comparison.</value>

        public MessagePropertyComparisonType ComparisonType

        {

            get
            {
                return this.comparisonType;
            }
            set
            {

                this.OnChange();

                this.comparisonType = value;
            }
        }

        /// <summary>Gets or sets the value compared to the property.</summary>
        /// <value>A <see cref="System.String"/> that represents the value compared to the property.</value>

        public string ComparisonValue
        {
            get
            {


                return this.comparisonValue;
            }
            set
            {

                this.OnChange();

                this.comparisonValue = value;
            }
        }
    }
}
