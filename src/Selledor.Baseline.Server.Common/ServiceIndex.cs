/*
 * Holds the remote service endpoint names as string constants. Every name except
 * RISK_SIMULATION_SERVER ends in .rem.
 */
namespace Selledor.Baseline.Server.Common
{
	public static class ServiceIndex
	{
		public const string PROJECT_SERVER			= "RemoteProjectService.rem";
		public const string PROJECT_NATIVE_SERVER	= "RemoteNativeProjectService.rem";
		public const string RISK_SIMULATION_SERVER	= "RiskRemoteService";
		public const string USER_SERVICE			= "RemoteUserService.rem";
		public const string PORTFOLIO_SERVICE		= "RemotePortfolioService.rem";
		public const string TIME_SERVICE			= "TimeService.rem";
		public const string PING_SERVICE			= "RemotePingService.rem";
		public const string SESSION_PROVIDER		= "SessionProvider.rem";

	}
}
