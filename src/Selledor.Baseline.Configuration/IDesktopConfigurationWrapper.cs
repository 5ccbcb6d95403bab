/*
 * Exposes a configuration to COM clients through late-bound IDispatch calls: typed getters and
 * setters by key, mandatory and read-only flags, reset to default, initialization from XML
 * strings, showing a dialog, change checking and serialization.
 */
using System;
using System.Runtime.InteropServices;

namespace Selledor.Baseline.Configuration
{
	/// <summary>
	/// IDispatch-only means callers bind by dispatch id, not by vtable order, so the DispId numbers
	/// are the contract and must stay stable when members are added or reordered.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IDesktopConfigurationWrapper
	{
		[DispId(1)] string StringValue(string key);
		[DispId(2)] long	LongValue(System.String key);
		[DispId(3)] double DoubleValue(System.String key);
		[DispId(4)] bool	BooleanValue(System.String key);
		[DispId(5)] void SetStringValue(string key, string value);
		[DispId(6)] void SetLongValue(string key, long value);
		[DispId(7)] void SetIntValue(string key, int value);
		[DispId(8)] void SetDoubleValue(string key, double value);
		[DispId(9)] void SetFloatValue(string key, float value);
		[DispId(10)] void SetBooleanValue(string key, bool value);
		[DispId(11)] bool IsMandatory(string key);
		[DispId(12)] void SetMandatoryStatus(string key, bool value);
		[DispId(13)] bool IsReadOnly(string key);
		[DispId(14)] void ResetToDefault(string key);
		[DispId(15)] bool InitializeDesktopConfigurationFor(string strConfigurationXMLAsString);
        [DispId(16)] bool ShowConfigurationDialog(string strTitle);
		[DispId(17)] bool HasConfigurationChanged();
		[DispId(18)] string SerializeCurrentConfiguration();
        [DispId(19)] bool InitializeDefaultDesktopConfigurationFor(string strSchemaAsString);
        [DispId(20)] bool ShowConfigurationDialogOnSection(string strTitle, string strSectionKey);
        [DispId(21)] void SetKeysToDisable(string keysSeparatedBySemiColon);
        [DispId(22)] void SetLanguage(int lang);
        /// <summary>
        /// Takes both a configuration string and a schema string, unlike the two single-argument
        /// initializers.
        /// </summary>
        [DispId(23)] bool InitializeDesktopConfigurationForWithReconciliation(string strConfigurationXMLAsString, string strSchemaAsString);
    }
}
