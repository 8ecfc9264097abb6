// Stand-in for the Android host (Mono.Android): org.json as bound in Org.Json.
namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
        readonly string json;

        public JSONObject(string json)
        {
            this.json = json;
        }

        public override string ToString() => this.json;
    }
}
