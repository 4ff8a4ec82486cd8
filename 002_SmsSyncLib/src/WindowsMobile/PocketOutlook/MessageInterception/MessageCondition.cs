using System;
using Microsoft.Win32;

namespace SmsSyncLib.WindowsMobile.PocketOutlook.MessageInterception

{
    /// <summary>Represents a <see cref="MessagingCondition"/> that operates on the Message object.</summary>

    public class MessageCondition : MessagingCondition
    {
        private MessageProperty property;

        /// <summary>Initializes a new instance of the <see cref="MessageCondition"/> class.</summary>


        public MessageCondition()
        {
            // Defaults to the Body property; the base fields keep their default values.
            this.Property = MessageProperty.Body;
        }

        /// <summary>Initializes a new instance of the <see cref="MessageCondition"/> class using the specified message property and comparison value.</summary>
        /// <param name="property">The message property to which this condition will be applied.</param>
        /// <param name="comparisonValue">The value used in the comparison.</param>

        public MessageCondition(MessageProperty property, string comparisonValue)

            : base(MessagePropertyComparisonType.Equal, true, comparisonValue)
        {
            // Uses an Equal comparison that is case-sensitive.
            this.Property = property;
        }


        /// <summary>Initializes a new instance of the <see cref="MessageCondition"/> class using the specified message property, comparison type, and comparison value.</summary>
        /// <param name="property">The message property to which this condition will be applied.</param>
        /// <param name="comparisonType">The type of comparison.</param>
        /// <param name="comparisonValue">The value used in the comparison.</param>

        public MessageCondition(MessageProperty property, MessagePropertyComparisonType comparisonType, string comparisonValue)
            : base(comparisonType, true, comparisonValue)
        {
            // The comparison is case-sensitive.
            this.Property = property;
        }

        /// <summary>Initializes a new instance of the <see cref="MessageCondition"/> class using the specified message property parameter, comparison type, comparison value, and case-sensitive flag.</summary>
        /// <param name="property">The message property to which this condition will be applied.</param>
        /// <param name="comparisonType">The type of comparison.</param>
        /// <param name="comparisonValue">The value used in the comparison.</param>
        /// <param name="caseSensitive"><b>true</b> if comparison is case-sensitive; otherwise, <b>false</b>.</param>


        public MessageCondition(MessageProperty property, MessagePropertyComparisonType comparisonType, string comparisonValue, bool caseSensitive)
            : base(comparisonType, caseSensitive, comparisonValue)
        {
            this.Property = property;
        }

        /// <summary>
        /// Reads the base values first, then the property name from the key's default value. A
        /// missing name leaves the property unchanged, and an unknown name throws
        /// NotSupportedException.
        /// </summary>
        internal override void Read(RegistryKey key)
        {
            base.Read(key);


            object value = key.GetValue("");

            if (value != null)

            {


                string propertyString = (string)value;

                switch (propertyString)
                {


                    case "Body":
                        this.property = MessageProperty.Body;
                        break;



                    case "Subject":
                        this.property = MessageProperty.Subject;
                        break;



                    case "Sender":
                        this.property = MessageProperty.Sender;
                        break;



                    default:


                        throw new NotSupportedException();

                }

            }

        }

        internal override void Register(RegistryKey key)
        {

            base.Register(key);

            // Stored as the enum name in the key's default value. Read accepts only Body, Subject
            // and Sender, so any other name cannot be read back.
            key.SetValue("", this.property.ToString());

        }

        /// <summary>Gets or sets the message property to which the condition is applied.</summary>
        /// <value>A <see cref="MessageProperty"/> that represents the message property to which the condition is applied. The possible values are Body, Subject, or Sender.</value>


        public MessageProperty Property
        {
            get
            {
                return this.property;
            }
            set
            {

                this.OnChange();

                this.property = value;
            }
        }

    }

}
