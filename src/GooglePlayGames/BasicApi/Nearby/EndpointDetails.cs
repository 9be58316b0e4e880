/*
 * Read-only value type holding an endpoint ID, a name and a service ID as strings; each property
 * returns its private readonly field, so the values cannot change after the struct exists.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails
    {
        private readonly string mEndpointId;
        private readonly string mName;
        private readonly string mServiceId;
        
        public string EndpointId
        {
            get
            {
                return mEndpointId;
            }
        }

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public string ServiceId
        {
            get
            {
                return mServiceId;
            }
        }
    }
}
