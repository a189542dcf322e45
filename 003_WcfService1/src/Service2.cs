/*
 * Service implementing the IService2 contract with a single string-formatting operation.
 */
using System.ServiceModel;

namespace WcfService1
{
    public class Service2 : IService2
    {
        public string GetData2(int value)
        {
            // For example, 5 yields "You entered: 5 in Service 2".
            return string.Format("You entered: {0} in Service 2", value);
        }
    }

    [ServiceContract]
    public interface IService2
    {

        [OperationContract]
        string GetData2(int value);
    }
}
