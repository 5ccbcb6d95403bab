namespace Selledor.Baseline.Configuration
{
	/// <summary>
	/// Parameter names for base settings.
	/// </summary>
	public static class BaseConfigurationConsts
	{
		/// <summary>SQL connection string parameter name</summary>
		public const string SQL_CONNECTION_STRING	= "SelleDor.Baseline.ConnectionString";

		/// <summary>Server location parameter name </summary>
		public const string SERVER_LOCATION		 	= "SelleDor.Baseline.ServerLocation";

		/// <summary>Server port parameter name</summary>
		public const string SERVER_PORT				= "SelleDor.Baseline.ServerPort";

		/// <summary>Communication protocol parameter name</summary>
		public const string SERVER_PROTOCOL			= "SelleDor.Baseline.ServerProtocol";
	}
}
