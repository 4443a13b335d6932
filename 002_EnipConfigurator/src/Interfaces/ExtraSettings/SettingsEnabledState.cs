/*
 * Enable state with a third Indeterminate value beside Disabled and Enabled.
 */
namespace Ied.ExtraSettings
{
	public enum SettingsEnabledState
	{
		Disabled, Enabled, Indeterminate
	}
}
