/*
 * Wraps another NativeSimulationController and forwards each SimulationController call to it
 * unchanged. The constructor reads two per-user registry values once: a value of 1 turns on
 * logging or single-file mode, and any other value, or a missing key or value, leaves them off.
 * Target, configuration, non-null results and caught exceptions go through Log, and each exception
 * is then rethrown to the caller.
 */
using System;
using System.IO;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// Summary description for DebugSimulatorControllerWrapper.
	/// </summary>
	public class DebugSimulatorControllerWrapper : NativeSimulationController, SimulationController
	{
		public DebugSimulatorControllerWrapper( NativeSimulationController wrappedSimulator )
		{
			this.controller = wrappedSimulator;

			// OpenSubKey returns null when the key is absent; both flags then stay off.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Qualeria\\Baseline\\Settings");
			
			// A value that is present must be stored as an integer for this cast to succeed; a
			// missing key or value gives null, and so false.
			int? doesDebug = (int?) (key == null ? null : key.GetValue("DebugRiskClient"));
			this.doLogs = doesDebug.HasValue 
				? doesDebug.Value==1 
				: false;
			
			// support to append logs to a single file
			int? inSingleFile = (int?) (key == null ? null : key.GetValue("DebugRiskClientInSingleFile"));
			this.logInSingleFile = inSingleFile.HasValue 
				? inSingleFile.Value==1
				: false;
		}

		#region SimulationController methods

		public void StartTimeSimulation()
		{
			try
			{	
				this.controller.StartTimeSimulation();
			}
			catch ( Exception ex )
			{
				this.Log(ex);
				throw;
			}
		}

		public void StartCostSimulation()
		{
			try
			{
				this.controller.StartCostSimulation();
			}
			catch ( Exception ex )
			{
				this.Log(ex);
				throw;
			}
		}

		public void StartCashflowSimulation()
		{
			try
			{
				this.controller.StartCashflowSimulation();
			}
			catch ( Exception ex )
			{
				this.Log(ex);
				throw;
			}

		}

		public void StopSimulation()
		{
			try
			{
				this.controller.StopSimulation();
			}
			catch ( Exception ex )
			{
				this.Log(ex);
				throw;
			}
		}

		public void SetTarget( string target )
		{
			// Logged before the forwarded call, so the input is on disk even if the wrapped
			// controller throws.
			this.Log("Target", target);
			try
			{
				this.controller.SetTarget(target);
			}
			catch ( Exception ex )
			{
				this.Log(ex);
				throw ex;
			}
		}

		public void SetConfiguration( string config )
		{
			this.Log("Config", config);
			try
			{
				this.controller.SetConfiguration(config);
			}
			catch ( Exception ex )
			{
				this.Log(ex);
				throw;
			}
		}
		
		public string GetResult()
		{
			string result = null;
			try
			{
				result = this.controller.GetResult();
				// Only non-null results are logged, so a poll that returns null writes no file.
				if(result!=null){
					this.Log("Result", result);
				}
			
			}
			catch ( Exception ex )
			{
				this.Log(ex);
				throw;
			}
			
			return result;
		}

		public bool NewResultAvailable()
		{
			try
			{
				return this.controller.NewResultAvailable();
			}
			catch ( Exception ex )
			{
				this.Log(ex);
				throw;
			}
		}

		/// <summary>
		/// When logging is on, each call rewrites one fixed-name file per type, which then holds
		/// only the latest content of that type. Unless single-file mode is on, a timestamped copy
		/// is also written, for example Result with logCount 3 becomes a name ending in
		/// -Result(3).xml.
		/// </summary>
		private void Log( string type, string content )
		{
			if( this.doLogs )
			{
				string filename = string.Format( "c:\\temp\\{0}.xml", type );
				StreamWriter writer = new StreamWriter( filename );
				writer.Write( content );
				writer.Close();

				if(!logInSingleFile){
					// The post-increment numbers these copies 0, 1, 2 and so on across all types
					// in this instance.
					filename = string.Format( "c:\\temp\\{0}-{1}({2}).xml", DateTime.Now.ToString( "yyyyMMdd-hhmmss.ffff" ), type, logCount++ );
					writer = new StreamWriter( filename );
					writer.Write( content );
					writer.Close();
				}
			}
		}
		private void Log( Exception e )
		{
			this.Log( "Exception", string.Format("Exception: {0}\nType: {1}\nSource:{2}\nMessage: {3}\n{4}", e, e.GetType(), e.Source, e.Message, e.StackTrace ) );
		}
		#endregion

		private NativeSimulationController controller;
		private bool doLogs = true;
		private int logCount = 0;
		private bool logInSingleFile = false;
	}
}
