public static class DorviviaAppServices
{
	public const string host = "https://appservices.example/";

	public static bool IsExempt
	{
		get { return false; } //no device is exempt from the licence checks
	}

	public static string GetRedeemURL (string _project, string _code)
	{
		return host + "redeem/" + _project + "/" + _code;
	}
}
