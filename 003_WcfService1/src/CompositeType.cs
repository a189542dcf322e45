/*
 * Data contract holding a flag and a string. Both properties are serialized as [DataMember] and
 * start as true and "Hello " until a caller sets them.
 */
using System.Runtime.Serialization;

namespace WcfService1
{
    [DataContract]
    public class CompositeType
    {
        bool boolValue = true;
        string stringValue = "Hello ";

        [DataMember]
        public bool BoolValue
        {
            get { return boolValue; }
            set { boolValue = value; }
        }

        [DataMember]
        public string StringValue
        {
            get { return stringValue; }
            set { stringValue = value; }
        }
    }
}
