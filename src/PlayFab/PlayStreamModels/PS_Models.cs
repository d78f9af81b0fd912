/*
 * Data types for PlayStream title events and the records they carry. Each event class derives from
 * PlayStreamEventBase and adds public fields for its payload. The [Serializable] helper classes
 * below hold nested values such as task identities, script results, locations and API settings.
 * Nullable value types let a field stay null, while plain bools and DateTimes default to false and
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace PlayFab.PlayStreamModels
{
	/// <summary>
	/// Same fields as TitleModifiedGameBuildEventData, so the two events differ only by type.
	/// </summary>
	public class TitleAddedGameBuildEventData : PlayStreamEventBase
	{
		public string BuildId;

		public List<Region> Regions;

		public int MinFreeGameSlots;

		public int MaxGamesPerHost;

		public string UserId;

		public string DeveloperId;
	}

	public class TitleAPISettingsChangedEventData : PlayStreamEventBase
	{
		/// <summary>
		/// Holds the settings from before and after the change, so comparing them shows which flags
		/// flipped.
		/// </summary>
		public APISettings PreviousSettingsValues;

		public APISettings SettingsValues;

		public string UserId;

		public string DeveloperId;
	}

	public class TitleCatalogUpdatedEventData : PlayStreamEventBase
	{
		public string CatalogVersion;

		/// <summary>
		/// A plain bool, so it reads false when not set.
		/// </summary>
		public bool Deleted;

		public string UserId;

		public string DeveloperId;
	}

	/// <summary>
	/// Same field set as TitleHighErrorRateEventData; Level and AlertState are nullable.
	/// </summary>
	public class TitleClientRateLimitedEventData : PlayStreamEventBase
	{
		public string GraphUrl;

		public string AlertEventId;

		public string API;

		public string ErrorCode;

		public AlertLevel? Level;

		public AlertStates? AlertState;
	}

	public class TitleCompletedTaskEventData : PlayStreamEventBase
	{
		public string TaskType;

		public string TaskInstanceId;

		public bool IsAborted;

		public DateTime? AbortedAt;

		public TaskInstanceStatus? Result;

		/// <summary>
		/// Typed as object, so the summary has no fixed shape and needs casting before use.
		/// </summary>
		public object Summary;
	}

	public class TitleCreatedTaskEventData : PlayStreamEventBase
	{
		/// <summary>
		/// Uses NameIdentifier, while the scheduled script event uses NameId; the two have the same
		/// fields but are not interchangeable.
		/// </summary>
		public NameIdentifier ScheduledTask;

		public string UserId;

		public string DeveloperId;
	}

	public class TitleDeletedTaskEventData : PlayStreamEventBase
	{
		public NameIdentifier ScheduledTask;

		public string UserId;

		public string DeveloperId;
	}

	public class TitleExceededLimitEventData : PlayStreamEventBase
	{
		public string LimitId;

		public string LimitDisplayName;

		public MetricUnit? Unit;

		public double LimitValue;

		public double Value;

		/// <summary>
		/// Extra details keyed by name, with untyped values.
		/// </summary>
		public Dictionary<string, object> Details;
	}

	public class TitleHighErrorRateEventData : PlayStreamEventBase
	{
		public string GraphUrl;

		public string AlertEventId;

		public string API;

		public string ErrorCode;

		public AlertLevel? Level;

		public AlertStates? AlertState;
	}

	public class TitleInitiatedPlayerPasswordResetEventData : PlayStreamEventBase
	{
		public string PlayerId;

		public string PlayerRecoveryEmailAddress;

		public string PasswordResetId;

		public string UserId;

		public string DeveloperId;
	}

	public class TitleLimitChangedEventData : PlayStreamEventBase
	{
		public string LimitId;

		public string LimitDisplayName;

		public MetricUnit? Unit;

		/// <summary>
		/// The previous and new price and value are nullable pairs, so either side may be missing.
		/// </summary>
		public string TransactionId;

		public double? PreviousPriceUSD;

		public double? PreviousValue;

		public double? PriceUSD;

		public double? Value;
	}

	public class TitleModifiedGameBuildEventData : PlayStreamEventBase
	{
		public string BuildId;

		public List<Region> Regions;

		public int MinFreeGameSlots;

		public int MaxGamesPerHost;

		public string UserId;

		public string DeveloperId;
	}

	public class TitleNewsUpdatedEventData : PlayStreamEventBase
	{
		public string NewsId;

		public string NewsTitle;

		/// <summary>
		/// Not nullable, so an unset date reads as DateTime.MinValue.
		/// </summary>
		public DateTime DateCreated;

		public NewsStatus? Status;
	}

	public class TitlePermissionsPolicyChangedEventData : PlayStreamEventBase
	{
		public string PolicyName;

		public string NewPolicy;

		public string UserId;

		public string DeveloperId;
	}

	public class TitlePublishedCloudScriptEventData : PlayStreamEventBase
	{
		/// <summary>
		/// Apart from the user and developer identifiers, the revision is the only payload.
		/// </summary>
		public int Revision;

		public string UserId;

		public string DeveloperId;
	}

	public class TitleRequestedLimitChangeEventData : PlayStreamEventBase
	{
		public string LimitId;

		public string LimitDisplayName;

		public MetricUnit? Unit;

		public string TransactionId;

		/// <summary>
		/// Adds level names to the limit fields, keeping the previous and requested values side by
		/// side.
		/// </summary>
		public string PreviousLevelName;

		public double? PreviousPriceUSD;

		public double? PreviousValue;

		public string LevelName;

		public double? PriceUSD;

		public double? Value;

		public string UserId;

		public string DeveloperId;
	}

	public class TitleScheduledCloudScriptExecutedEventData : PlayStreamEventBase
	{
		/// <summary>
		/// NameId here, not NameIdentifier.
		/// </summary>
		public NameId ScheduledTask;

		public string FunctionName;

		public ExecuteCloudScriptResult CloudScriptExecutionResult;
	}

	public class TitleSecretKeyEventData : PlayStreamEventBase
	{
		public string SecretKeyId;

		public string SecretKeyName;

		/// <summary>
		/// Disabled and Deleted are nullable here, unlike Deleted on the catalog and store events.
		/// </summary>
		public bool? Disabled;

		public DateTime? ExpiryDate;

		public bool? Deleted;

		public string UserId;

		public string DeveloperId;
	}

	public class TitleStartedTaskEventData : PlayStreamEventBase
	{
		public NameIdentifier ScheduledTask;

		public string TaskType;

		/// <summary>
		/// Untyped, like Summary on completed tasks.
		/// </summary>
		public object Parameter;

		public string TaskInstanceId;

		public string ScheduledByUserId;

		public string UserId;

		public string DeveloperId;
	}

	public class TitleStatisticVersionChangedEventData : PlayStreamEventBase
	{
		public string StatisticName;

		/// <summary>
		/// uint here, while PlayerStatistic.StatisticVersion is an int.
		/// </summary>
		public uint StatisticVersion;

		public StatisticResetIntervalOption? ScheduledResetInterval;

		public DateTime? ScheduledResetTime;
	}

	public class TitleStoreUpdatedEventData : PlayStreamEventBase
	{
		public string CatalogVersion;

		public string StoreId;

		public bool Deleted;

		public string UserId;

		public string DeveloperId;
	}

	public class TitleUpdatedTaskEventData : PlayStreamEventBase
	{
		public NameIdentifier ScheduledTask;

		public bool HasRenamed;

		public string UserId;

		public string DeveloperId;
	}

	[Serializable]
	public class CouponGrantedInventoryItem
	{
		public string InstanceId;

		public string ItemId;

		public string CatalogVersion;
	}

	[Serializable]
	public class LogStatement
	{
		public string Level;

		public string Message;

		public object Data;
	}

	[Serializable]
	public class ScriptExecutionError
	{
		public string Error;

		public string Message;

		public string StackTrace;
	}

	[Serializable]
	public class ExecuteCloudScriptResult
	{
		public string FunctionName;

		public int Revision;

		public object FunctionResult;

		public List<LogStatement> Logs;

		public double ExecutionTimeSeconds;

		public double ProcessorTimeSeconds;

		/// <summary>
		/// uint, so the count cannot be negative and tops out just under 4 GiB.
		/// </summary>
		public uint MemoryConsumedBytes;

		public int APIRequestsIssued;

		public int HttpRequestsIssued;

		public ScriptExecutionError Error;
	}

	[Serializable]
	public class PlayerLocation
	{
		/// <summary>
		/// Non-nullable enums here, while EventLocation makes the same fields nullable.
		/// </summary>
		public ContinentCode ContinentCode;

		public CountryCode CountryCode;

		public string City;

		public double? Latitude;

		public double? Longitude;
	}

	[Serializable]
	public class AdCampaignAttribution
	{
		public string Platform;

		public string CampaignId;

		public DateTime AttributedAt;
	}

	[Serializable]
	public class PushNotificationRegistration
	{
		public PushNotificationPlatform? Platform;

		public string NotificationEndpointARN;
	}

	[Serializable]
	public class PlayerLinkedAccount
	{
		public LoginIdentityProvider? Platform;

		public string PlatformUserId;

		public string Username;

		public string Email;
	}

	[Serializable]
	public class PlayerStatistic
	{
		public string Id;

		public int StatisticVersion;

		public int StatisticValue;

		public string Name;
	}

	[Serializable]
	public class NameIdentifier
	{
		/// <summary>
		/// Same shape as NameId.
		/// </summary>
		public string Name;

		public string Id;
	}

	[Serializable]
	public class APISettings
	{
		/// <summary>
		/// Eight flags, all plain bools that default to false.
		/// </summary>
		public bool AllowClientToAddVirtualCurrency;

		public bool AllowClientToSubtractVirtualCurrency;

		public bool AllowClientToPostPlayerStatistics;

		public bool AllowClientToStartGames;

		public bool AllowServerToDeleteUsers;

		public bool UseSandboxPayments;

		public bool UseExternalGameServerProvider;

		public bool AllowNonUniquePlayerDisplayNames;
	}

	[Serializable]
	public class EventLocation
	{
		public ContinentCode? ContinentCode;

		public CountryCode? CountryCode;

		public string City;

		public double? Latitude;

		public double? Longitude;
	}

	[Serializable]
	public class NameId
	{
		public string Name;

		public string Id;
	}

	[Serializable]
	public class PlayStreamEventHistory
	{
		public string ParentTriggerId;

		public string ParentEventId;

		public bool TriggeredEvents;
	}
}
