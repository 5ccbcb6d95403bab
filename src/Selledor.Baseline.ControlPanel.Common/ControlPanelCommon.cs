/*
 * Holds string constants naming the services and locator, plus the contract a control panel
 * application implements: it accepts a Spring application context, returns a Windows Forms form
 * from Run, reports whether it is running or modal, and raises an event on close.
 */
using System;
using System.Windows.Forms;
using Spring.Context;

namespace Selledor.Baseline.ControlPanel.Common
{
    /// <summary>
    /// Being abstract and holding only constants, this class is never instantiated; its keys are
    /// read through the class name.
    /// </summary>
    public abstract class AvailableServices
    {
        public const string PROJECT_SERVICE = "projectService";
        public const string PORTFOLIO_SERVICE = "portfolioService";
        public const string CONFIGURATION_SOURCE_SERVICE = "ConfigurationSourceService";
        public const string MESSAGING_SERVICE = "MessagingService";
        public const string TASK_STATUS_PROVIDER = "TaskStatusProvider";
        public const string USER_SERVICE = "UserService";
        public const string TIME_SERVICE = "timeService";
        public const string LOCKING_SERVICE = "LockingService";
        public const string SECURITY_SERVICE = "SecurityService";
        public const string PING_SERVICE = "pingService";
        public const string SERVER_LOCATOR = "serverLocator";
    }

	public interface IControlPanelApplication
	{
		Form Run();
		void SetContext(IApplicationContext ctx);
		bool IsRunning();
		bool IsModal();
		event EventHandler ApplicationClosed;
	}
}
