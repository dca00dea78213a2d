/*
 * Builds a report of a successful session from either a map of string values or one JSON string.
 * It takes the identifier, message and timestamp, and copies the nested response object into a
 * dictionary through AdjustUtils. Null or unparsable input returns early with every property at
 * its default, and GetJsonResponse serialises the dictionary back to compact text.
 */
using System.Collections.Generic;
using SimpleJSON;

namespace com.adjust.sdk {
    public class AdjustSessionSuccess {
        public string Adid { get; set; }
        public string Message { get; set; }
        public string Timestamp { get; set; }
        public Dictionary<string, object> JsonResponse { get; set; }

        public AdjustSessionSuccess() {
        }

        public AdjustSessionSuccess(Dictionary<string, string> sessionSuccessDataMap) {
            if (sessionSuccessDataMap == null) {
                return;
            }

            Adid = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyAdid);
            Message = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyMessage);
            Timestamp = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyTimestamp);

            string jsonResponseString = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyJsonResponse);
            // The response is kept only when the text parses to a JSON object; otherwise
            // JsonResponse stays null and the other three fields are still set.
            JSONNode jsonResponse = JSON.Parse(jsonResponseString);
            if (jsonResponse != null && jsonResponse.AsObject != null) {
                JsonResponse = new Dictionary<string, object>();
                AdjustUtils.WriteJsonResponseDictionary(jsonResponse.AsObject, JsonResponse);
            }
        }

        public AdjustSessionSuccess(string jsonString) {
            JSONNode jsonNodeValue = JSON.Parse(jsonString);
            if (jsonNodeValue == null) { return; }

            Adid = AdjustUtils.GetJsonString(jsonNodeValue, AdjustUtils.KeyAdid);
            Message = AdjustUtils.GetJsonString(jsonNodeValue, AdjustUtils.KeyMessage);
            Timestamp = AdjustUtils.GetJsonString(jsonNodeValue, AdjustUtils.KeyTimestamp);

            JSONNode jsonResponseValue = jsonNodeValue[AdjustUtils.KeyJsonResponse];
            // A missing or non-object response ends the constructor here, after the three plain
            // fields are already filled.
            if (jsonResponseValue == null) { return; }
            if (jsonResponseValue.AsObject == null) { return; }
            JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonResponseValue.AsObject, JsonResponse);
        }

        public void BuildJsonResponseFromString(string jsonResponseString) {
            JSONNode jsonResponse = JSON.Parse(jsonResponseString);
            if (jsonResponse == null) { return; }

            // Replaces any dictionary set by a constructor whenever the text parses, even if one
            // was already present.
            JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonResponse.AsObject, JsonResponse);
        }

        public string GetJsonResponse() {
            return AdjustUtils.GetJsonResponseCompact(JsonResponse);
        }
    }
}
