using System;
namespace Selledor.Baseline.Configuration
{
	/// <summary>
	/// Stores and fetches configurations in a tree where each has at most one parent, found by
	/// Guid.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public interface IBasicConfigurationSource
	{
		/// <summary>
		/// Property bringing server configuration data's context name.
		/// </summary>
		string ContextName {
			get;
		}
		
		/// <summary>
		/// Gets the raw configuration.
		/// </summary>
		/// <remarks> Must operate on a clone of the configuration. C# clone operator is not 
		/// available here.  Should initialize configuration to empty, not return null.
		/// Caller must validate the loaded configuration.
		/// </remarks>
		IConfiguration GetConfiguration();
		
		/// <summary>
		/// Gets the configuration.
		/// </summary>
		/// <remarks> Should initialize configuration to empty, not return null 
		/// </remarks>
		IConfiguration GetConfiguration(Guid configurationId);
		
		/// <summary>
		/// Removes a given configuration.
		/// </summary>
		void RemoveConfiguration(Guid configurationId);
		
		///<summary>
		/// Adds a new configuration to the given parent configuration. Returns the newly generated
		/// id of the new configuraion.
		/// </summary>
		Guid AddConfiguration(Guid parentId);
		
		///<summary>
		/// Adds a new configuration to the given parent configuration using an specified id.
		/// Null is used as the parentId to set the configuration as root.
		/// </summary>
		void AddConfiguration(Guid? parentId, Guid configurationId);
		
		///<summary>
		/// Moves a given configuration and its descendants to a new parent.
		/// </summary>
		void MoveConfiguration(Guid configurationId, Guid newParentId);
		
		///<summary>
		/// Gets the children of the given configuration
		/// </summary>
		Guid[] GetChildren(Guid configurationId);
		
		///<summary>
		/// Gets the parent id of the given configuration (null if it is root)
		/// </summary>
		Guid? GetParent(Guid configurationId);
		
		///<summary>
		/// Stores a configuration on the configuration source. 
		/// </summary>
		/// <remarks> The configuration you pass in should already 
		/// store the id of the configuration.</remarks>
		void SaveConfiguration(IConfiguration config);
		
		/// <summary>
		/// Has no documented contract.
		/// </summary>
		IConfiguration GetDefaultConfiguration();
	}
}
