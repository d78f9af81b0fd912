// Stands in for the PlayFab SDK's PlayStream model types that the vendored src/PlayFab/PlayStreamModels
// file uses without defining: the event base class and the enums of its fields, declared only so
// that the file compiles (nothing reads them).
namespace PlayFab.PlayStreamModels
{
	public class PlayStreamEventBase { }

	public enum AlertLevel { }
	public enum AlertStates { }
	public enum ContinentCode { }
	public enum CountryCode { }
	public enum LoginIdentityProvider { }
	public enum MetricUnit { }
	public enum NewsStatus { }
	public enum PushNotificationPlatform { }
	public enum Region { }
	public enum StatisticResetIntervalOption { }
	public enum TaskInstanceStatus { }
}
