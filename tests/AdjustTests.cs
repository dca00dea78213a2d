/*
 * Checks that AdjustSessionSuccess and AdjustSessionFailure fill the same properties whether they
 * are built from a string map or from one JSON text, and that broken text leaves their defaults.
 * Each test only constructs reports and reads them back, so no engine stepping is involved.
 */
using System.Collections.Generic;
using com.adjust.sdk;
using Xunit;

// Job 33: Adjust session reports built from maps or JSON.
public class AdjustTests : World
{
	/// <summary>
	/// The nested details object lets the tests see jsonResponse parsed into dictionaries rather
	/// than kept as plain text.
	/// </summary>
	const string Response = "{\"status\":\"ok\",\"details\":{\"region\":\"eu\"}}";

	[Fact]
	public void SuccessFromMapAndFromJsonGivesTheResponseBack()
	{
		// In the map form every value is a string, jsonResponse included, which carries its JSON
		// as text.
		AdjustSessionSuccess fromMap = new AdjustSessionSuccess(new Dictionary<string, string> {
			{ "adid", "abc123" }, { "message", "Session tracked" }, { "timestamp", "2020-01-02T03:04:05Z" }, { "jsonResponse", Response } });
		AdjustSessionSuccess fromJson = new AdjustSessionSuccess(
			"{\"adid\":\"abc123\",\"message\":\"Session tracked\",\"timestamp\":\"2020-01-02T03:04:05Z\",\"jsonResponse\":" + Response + "}");

		foreach (AdjustSessionSuccess s in new[] { fromMap, fromJson }) {
			Assert.Equal("abc123", s.Adid);
			Assert.Equal("Session tracked", s.Message);
			Assert.Equal("2020-01-02T03:04:05Z", s.Timestamp);
			// The nested object comes back as a Dictionary<string, object>, which is why the cast
			// reaches "eu".
			Assert.Equal("eu", ((Dictionary<string, object>)s.JsonResponse["details"])["region"]);
			// GetJsonResponse gives back exactly the compact text it was given, for both forms.
			Assert.Equal(Response, s.GetJsonResponse());
		}
	}

	[Fact]
	public void FailureReadsWillRetryAndDropsAResponseThatIsNoObject()
	{
		AdjustSessionFailure fromMap = new AdjustSessionFailure(new Dictionary<string, string> {
			{ "adid", "abc123" }, { "message", "Session failed" }, { "willRetry", "True" }, { "jsonResponse", "[1,2]" } });
		AdjustSessionFailure fromJson = new AdjustSessionFailure(
			"{\"adid\":\"abc123\",\"message\":\"Session failed\",\"willRetry\":true,\"jsonResponse\":" + Response + "}");

		Assert.Equal("abc123", fromMap.Adid);
		Assert.Equal("Session failed", fromMap.Message);
		Assert.True(fromMap.WillRetry);
		Assert.Null(fromMap.JsonResponse);
		Assert.True(fromJson.WillRetry);
		Assert.Equal(Response, fromJson.GetJsonResponse());
		// Text other than a true value, here "yes", leaves WillRetry false.
		Assert.False(new AdjustSessionFailure(new Dictionary<string, string> { { "willRetry", "yes" } }).WillRetry);
	}

	[Fact]
	public void TextThatDoesNotParseLeavesTheDefaults()
	{
		// Neither constructor throws on broken JSON; every property keeps its default.
		AdjustSessionSuccess success = new AdjustSessionSuccess("{\"adid\": oops");
		AdjustSessionFailure failure = new AdjustSessionFailure("not json at all {");

		Assert.Null(success.Adid);
		Assert.Null(success.JsonResponse);
		Assert.Null(failure.Adid);
		Assert.Null(failure.Message);
		Assert.False(failure.WillRetry);
		Assert.Null(failure.JsonResponse);
	}
}
