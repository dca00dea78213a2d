/*
 * Builds a report of a failed session from either a map of string values or one JSON string. It
 * fills the identifier, message, timestamp and retry flag, and copies the nested response object
 * into a dictionary through AdjustUtils. Null or unparsable input returns early and leaves every
 * property at its default. A response that is not a JSON object leaves JsonResponse null, and
 * GetJsonResponse turns the dictionary back into compact text.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace com.adjust.sdk {
    public class AdjustSessionFailure {
        public string Adid { get; set; }
        public string Message { get; set; }
        public string Timestamp { get; set; }
        public bool WillRetry { get; set; }
        public Dictionary<string, object> JsonResponse { get; set; }

        public AdjustSessionFailure() {
        }

        public AdjustSessionFailure(Dictionary<string, string> sessionFailureDataMap) {
            if (sessionFailureDataMap == null) {
                return;
            }

            Adid = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyAdid);
            Message = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyMessage);
            Timestamp = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyTimestamp);
            bool willRetry = false;
            // Boolean.TryParse accepts only "true" or "false" in any case, so a missing or
            // different value leaves WillRetry false.
            if (Boolean.TryParse(AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyWillRetry), out willRetry)) {
                WillRetry = willRetry;
            }

            string jsonResponseString = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyJsonResponse);
            // The response is kept only when the text parses to a JSON object; otherwise
            // JsonResponse stays null while the three plain fields are still set.
            JSONNode jsonResponse = JSON.Parse(jsonResponseString);
            if (jsonResponse != null && jsonResponse.AsObject != null) {
                JsonResponse = new Dictionary<string, object>();
                AdjustUtils.WriteJsonResponseDictionary(jsonResponse.AsObject, JsonResponse);
            }
        }

        public AdjustSessionFailure(string jsonString) {
            JSONNode jsonNodeValue = JSON.Parse(jsonString);
            if (jsonNodeValue == null) { return; }

            Adid = AdjustUtils.GetJsonString(jsonNodeValue, AdjustUtils.KeyAdid);
            Message = AdjustUtils.GetJsonString(jsonNodeValue, AdjustUtils.KeyMessage);
            Timestamp = AdjustUtils.GetJsonString(jsonNodeValue, AdjustUtils.KeyTimestamp);
            // Unlike the map constructor, Convert.ToBoolean returns false for null but throws
            // FormatException for any text other than "true" or "false".
            WillRetry = System.Convert.ToBoolean(AdjustUtils.GetJsonString(jsonNodeValue, AdjustUtils.KeyWillRetry));

            JSONNode jsonResponseValue = jsonNodeValue[AdjustUtils.KeyJsonResponse];
            if (jsonResponseValue == null) { return; }
            if (jsonResponseValue.AsObject == null) { return; }
            JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonResponseValue.AsObject, JsonResponse);
        }

        /// <summary>
        /// Whenever the text parses, a new dictionary replaces JsonResponse and discards whatever a
        /// constructor filled in.
        /// </summary>
        public void BuildJsonResponseFromString(string jsonResponseString) {
            JSONNode jsonResponse = JSON.Parse(jsonResponseString);
            if (jsonResponse == null) { return; }

            JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonResponse.AsObject, JsonResponse);
        }

        /// <summary>
        /// Reads the current JsonResponse, so the text reflects the latest constructor or
        /// BuildJsonResponseFromString call.
        /// </summary>
        public string GetJsonResponse() {
            return AdjustUtils.GetJsonResponseCompact(JsonResponse);
        }
    }
}
