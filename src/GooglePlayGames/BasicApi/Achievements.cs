using System;
using System.Collections.Generic;
using GooglePlayGames;

/// <summary>
/// Wall fall achievements.
/// </summary>
public static class WallFallResources {
	
	/// <summary>
	/// These values are IDs, not display text. Util.UnlockAchievement sends whatever string it is
	/// given to Social.ReportProgress, so changing a value changes which achievement is reported.
	/// </summary>
	public const string achievement_first_new_character = "ACHIEVEMENT_ID_FIRST_NEW_CHARACTER";
	public const string achievement_first_pickup_upgrade = "ACHIEVEMENT_ID_FIRST_PICKUP_UPGRADE";
	public const string achievement_first_coin = "ACHIEVEMENT_ID_FIRST_COIN";
	public const string achievement_nearly_rich = "ACHIEVEMENT_ID_NEARLY_RICH";
	public const string achievement_first_block_style = "ACHIEVEMENT_ID_FIRST_BLOCK_STYLE";
	public const string achievement_dont_stop_trying = "ACHIEVEMENT_ID_DONT_STOP_TRYING";
	
	/// <summary>
	/// There is one board for each classic and arcade difficulty, and one fit-the-gap board with no
	/// difficulty split.
	/// </summary>
	public const string leaderboard_classic_easy = "LEADERBOARD_ID_CLASSIC_EASY";
	public const string leaderboard_classic_medium = "LEADERBOARD_ID_CLASSIC_MEDIUM";
	public const string leaderboard_classic_hard = "LEADERBOARD_ID_CLASSIC_HARD";
	public const string leaderboard_arcade_easy = "LEADERBOARD_ID_ARCADE_EASY";
	public const string leaderboard_arcade_medium = "LEADERBOARD_ID_ARCADE_MEDIUM";
	public const string leaderboard_arcade_hard = "LEADERBOARD_ID_ARCADE_HARD";
	public const string leaderboard_fit_the_gap = "LEADERBOARD_ID_FIT_THE_GAP";
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Describes where the results for asynchronous load methods
    /// (such as LoadAchievements, LoadScores, etc) should fetch the data from.
    /// The default is to read from the cache and asynchronously update from
    /// the server, but this can be overridden by calling
    /// <see cref="IPlayGamesPlatform.SetDefaultDataSource"/> during initialization.
    /// 
    /// Note that in all cases, if the results are not in the cache, the network
    /// will be used to get them.  THis typically happens when the game is first
    /// played and no data is in the cache.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from the cache, but if the data is stale,
        /// the updated version is returned later via an
        /// additional callback.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Read only from the network.
        /// </summary>
        ReadNetworkOnly = 1,
    }

    /// <summary>
    /// The values mirror the Android Gravity constants named in the comments. Vertical values use
    /// the 0x30 and 0x50 bits and horizontal values the low bits, so TOP | LEFT gives 0x33.
    /// </summary>
    public enum Gravity
    {
        // Constant "TOP" (0x30) of type Gravity
        TOP = 48,

        // Constant "BOTTOM" (0x50) of type Gravity
        BOTTOM = 80,

        // Constant "LEFT" (0x3) of type Gravity
        LEFT = 3,

        // Constant "RIGHT" (0x5) of type Gravity
        RIGHT = 5,

        // Constant "CENTER_HORIZONTAL" (0x1) of type Gravity
        CENTER_HORIZONTAL = 1,
    }

	/// <summary>
	/// The collection of the leaderboard (public or social).
	/// </summary>
	public enum LeaderboardCollection
    {
        // Constant "Public" (1) of type LeaderboardCollection
        Public = 1,

		/// <summary>
		/// The social collection.
		/// </summary>
        // Constant "Social" (2) of type LeaderboardCollection
        Social = 2,
    }

    /// <summary>
    /// Begin coordinate of the first leaderboard entry to load.
    /// In other words, in what rank/position should the listing begin?
    /// </summary>
    public enum LeaderboardStart
    {
        // Constant "TOP_SCORES" (1) of type LeaderboardStart
        TopScores = 1,

        // Constant "PLAYER_CENTERED" (2) of type LeaderboardStart
        PlayerCentered = 2,
    }

    /// <summary>
    /// Represents the time span a leaderboard score has to be within.
    /// </summary>
    public enum LeaderboardTimeSpan
    {

        // Constant "DAILY" (1) of type LeaderboardTimeSpan
        Daily = 1,

        // Constant "WEEKLY" (2) of type LeaderboardTimeSpan
        Weekly = 2,

        // Constant "ALL_TIME" (3) of type LeaderboardTimeSpan
        AllTime = 3,
    }

    /// <summary>
    /// Successes are positive and errors negative, so a test of status &gt; 0 accepts both Success
    /// and SuccessWithStale.
    /// </summary>
    public enum ResponseStatus
    {
        // Constant "SUCCESS" (1) of type CommonStatusCodes
        Success = 1,

        // Constant "SUCCESS_CACHE" (2) of type CommonStatusCodes
        SuccessWithStale = 2,

        LicenseCheckFailed = -1,

        // Constant "INTERNAL_ERROR" (-2) of type CommonStatusCodes
        InternalError = -2,

        // Constant "NOT_AUTHORIZED" (-3) of type CommonStatusCodes
        NotAuthorized = -3,

        // Constant "VERSION_UPDATE_REQUIRED" (-4) of type CommonStatusCodes
        VersionUpdateRequired = -4,

        // Constant "TIMEOUT" (-5) of type CommonStatusCodes
        Timeout = -5,

    }

    public enum UIStatus
    {
        /// <summary>
        /// Operation was successful.
        /// </summary>
        // Constant "VALID" (1) of type UIStatus
        Valid = 1,

        // Constant "ERROR_INTERNAL" (-2) of type UIStatus
        InternalError = -2,

        // Constant "ERROR_NOT_AUTHORIZED" (-3) of type UIStatus
        NotAuthorized = -3,

        // Constant "ERROR_VERSION_UPDATE_REQUIRED" (-4) of type UIStatus
        VersionUpdateRequired = -4,

        // Constant "ERROR_TIMEOUT" (-5) of type UIStatus
        Timeout = -5,

        /// <summary>
        /// Closing the UI is negative, so a sign test treats it like an error. The gaps at -7 to
        /// -11 and -13 to -17 are unused, not a running count.
        /// </summary>
        UserClosedUI = -6,
        /// <summary>
        /// Signifies that the command was not executed because another UI operation
        /// is already in progress.
        /// </summary>
        // Constant "ERROR_UI_BUSY" (-12) of type UIStatus
        UiBusy = -12,

        // Constant "ERROR_LEFT_ROOM" (-18) of type UIStatus
        LeftRoom = -18,
    }


    /// <summary>
    /// Video capture modes.
    /// </summary>
    public enum VideoCaptureMode
    {
        // Constant "UNKNOWN" (-1) of type VideoCaptureMode
        Unknown = -1,

        // Constant "FILE" (0) of type VideoCaptureMode
        File = 0,

        // Constant "STREAM" (1) of type VideoCaptureMode
        Stream = 1,
    }

    /// <summary>
    /// Video capture overlay states.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        // Constant "UNKNOWN" (-1) of type VideoCaptureOverlayState
        Unknown = -1,

        // Constant "SHOWN" (1) of type VideoCaptureOverlayState
        Shown = 1,

        // Constant "STARTED" (2) of type VideoCaptureOverlayState
        Started = 2,

        // Constant "STOPPED" (3) of type VideoCaptureOverlayState
        Stopped = 3,

        // Constant "DISMISSED" (4) of type VideoCaptureOverlayState
        Dismissed = 4,
    }

    /// <summary>
    /// Available video quality levels.  Based on the values in the C++ VideoQuality namespace.
    /// </summary>
    public enum VideoQualityLevel
    {
        // Constant "UNKNOWN" (-1) of type VideoQualityLevel
        Unknown = -1,

        // Constant "SD" (0) of type VideoQualityLevel
        SD = 0,

        // Constant "HD" (1) of type VideoQualityLevel
        HD = 1,

        // Constant "XHD" (2) of type VideoQualityLevel
        XHD = 2,

        // Constant "FullHD" (3) of type VideoQualityLevel
        FullHD = 3,
    }
}

/// <summary>
/// Contains abstract interfaces to capture/stream based on information found in:
/// https://android.googlesource.com/platform/frameworks/base/+/782d464065af0212c1f45b0b8632da3fdb342251/media/java/android/media/MediaRecorder.java
/// and web examples of retrieving MediaProjection instance, e.g.,
///
///   MediaProjectionManager projectionManager = (MediaProjectionManager)getSystemService(Context.MEDIA_PROJECTION_SERVICE);
///   startActivityForResult(projectionManager.createScreenCaptureIntent(), MEDIA_PROJECTION_REQUEST_CODE);
/// </summary>
namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// Capture overlay state listener.  This is a callback for non-real-time video capturing
    /// mode only.
    /// </summary>
    public interface CaptureOverlayStateListener
    {
        /// <summary>
        /// Called when capture overlay ui state is changed.
        /// </summary>
        void OnCaptureOverlayStateChanged(VideoCaptureOverlayState overlayState);
    }

    /// <summary>
    /// Every query answers through a callback with a ResponseStatus. IsCaptureSupported is the only
    /// one that returns its answer directly.
    /// </summary>
    public interface IVideoClient
    {
        void GetCaptureCapabilities(Action<ResponseStatus, VideoCapabilities> callback);

        void ShowCaptureOverlay();

        void GetCaptureState(Action<ResponseStatus, VideoCaptureState> callback);

        /// <summary>
        /// Availability is asked per capture mode, so File and Stream can answer differently.
        /// </summary>
        void IsCaptureAvailable(VideoCaptureMode captureMode, Action<ResponseStatus, bool> callback);

        bool IsCaptureSupported();

        void RegisterCaptureOverlayStateChangedListener(CaptureOverlayStateListener listener);

        /// <summary>
        /// Takes no listener argument, unlike the register call above.
        /// </summary>
        void UnregisterCaptureOverlayStateChangedListener();
    }
}


namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Values returned from accepting a quest.
    /// </summary>
    public enum QuestAcceptStatus
    {
        // Constant "SUCCESS" (0) of type ResponseStatus
        Success = 0,

        /// <summary>
        /// The quest badge was missing or null, or the quest description was null or empty.
        /// </summary>
        /// <remarks>
        /// The Play Games Platform automatically provides a default quest badge image and quest
        /// description. Therefore, receiving an error code with this value probably indicates a
        /// bug in the Play Games Platform.
        /// If you receive an error code with this value, please contact the
        /// Play Games Platform team for more information.</remarks>
        // Constant "ERROR_BAD_INPUT" (1) of type ResponseStatus
        BadInput = 1,

        // Constant "ERROR_INTERNAL" (2) of type ResponseStatus
        InternalError = 2,

        // Constant "ERROR_NOT_AUTHORIZED" (3) of type ResponseStatus
        NotAuthorized = 3,

        // Constant "ERROR_TIMEOUT" (4) of type ResponseStatus
        Timeout = 4,

        // Constant "ERROR_QUEST_NO_LONGER_AVAILABLE" (5) of type ResponseStatus
        QuestNoLongerAvailable = 5,

        // Constant "ERROR_QUEST_NOT_STARTED" (6) of type ResponseStatus
        QuestNotStarted = 6,
    }

    /// <summary>
    /// Result codes used when claiming rewards for reaching quest milestones.
    /// </summary>
    public enum QuestClaimMilestoneStatus
    {
        // Constant "SUCCESS" (0) of type QuestClaimMilestoneStatus
        Success = 0,

        // Constant "ERROR_BAD_INPUT" (1) of type QuestClaimMilestoneStatus
        BadInput = 1,

        // Constant "ERROR_INTERNAL" (2) of type QuestClaimMilestoneStatus
        InternalError = 2,

        // Constant "ERROR_NOT_AUTHORIZED" (3) of type QuestClaimMilestoneStatus
        NotAuthorized = 3,

        // Constant "ERROR_TIMEOUT" (4) of type QuestClaimMilestoneStatus
        Timeout = 4,

        // Constant "ERROR_MILESTONE_ALREADY_CLAIMED" (5) of type QuestClaimMilestoneStatus
        MilestoneAlreadyClaimed = 5,

        // Constant "ERROR_MILESTONE_CLAIM_FAILED" (6) of type QuestClaimMilestoneStatus
        MilestoneClaimFailed = 6,
    }

    /// <summary>
    /// Flags filter the types of quests to return.
    /// </summary>
    [Flags]
    public enum QuestFetchFlags
    {
        // Constant "UPCOMING" (1) of type QuestFetchFlags
        Upcoming = 1,

        // Constant "OPEN" (2) of type QuestFetchFlags
        Open = 2,

        // Constant "ACCEPTED" (4) of type QuestFetchFlags
        Accepted = 4,

        // Constant "COMPLETED" (8) of type QuestFetchFlags
        Completed = 8,

        // Constant "COMPLETED_NOT_CLAIMED" (16) of type QuestFetchFlags
        CompletedNotClaimed = 16,

        // Constant "EXPIRED" (32) of type QuestFetchFlags
        Expired = 32,

        // Constant "ENDING_SOON" (64) of type QuestFetchFlags
        EndingSoon = 64,

        // Constant "FAILED" (128) of type QuestFetchFlags
        Failed = 128,

        // Constant "ALL" (-1) of type QuestFetchFlags
        All = -1,
    }

    /// <summary>
    /// Status codes describing the possible states of a quest.
    /// </summary>
    public enum QuestState
    {
        /// <summary>
        /// The quest is deactivated and cannot yet be accepted by the player.
        /// </summary>
        Upcoming = 1,

        /// <summary>
        /// The quest currently may be accepted.
        /// </summary>
        Open = 2,

        /// <summary>
        /// The player has accepted the quest and it currently may not be accepted again.
        /// </summary>
        Accepted = 3,

        /// <summary>
        /// The final progress point of the quest has been reached.
        /// </summary>
        Completed = 4,

		/// <summary>
		/// The quest is no longer active.
		/// </summary>
        Expired = 5,
		
		/// <summary>
		/// The quest is in a failure state.
		/// </summary>
        Failed = 6,
    }

    /// <summary>
    /// Result codes used when attempting to accept a quest or claim rewards for reaching
    /// quest milestones from a quest UI.
    /// </summary>
    public enum QuestUiResult
    {
        /// <summary>
        /// The quest was successfully accepted.
        /// </summary>
        UserRequestsQuestAcceptance = 0,

        /// <summary>
        /// The quest milestone was successfully claimed.
        /// </summary>
        UserRequestsMilestoneClaiming = 1,

        /// <summary>
        /// The quest badge was missing or null, or the quest description was null or empty.
        /// </summary>
        /// <remarks>
        /// The Play Games Platform automatically provides a default quest badge image and quest
        /// description. Therefore, receiving an error code with this value probably indicates a
        /// bug in the Play Games Platform.
        /// If you receive an error code with this value, please contact the
        /// Play Games Platform team for more information.</remarks>
        // Constant "ERROR_BAD_INPUT" (2) of type QuestUiResult
        BadInput = 2,

        /// <summary>
        /// Values 0 and 1 report what the user asked for. Values from 2 up are errors or a cancel,
        /// so zero is not the only success value.
        /// </summary>
        InternalError = 3,

        /// <summary>
        /// User canceled the operation by pressing
        /// the BACK button or tapping the CLOSE button.
        /// </summary>
        // Constant "USER_CANCELED" (4) of type QuestUiResult
        UserCanceled = 4,

        // Constant "ERROR_NOT_AUTHORIZED" (5) of type QuestUiResult
        NotAuthorized = 5,

        /// <summary>
        /// The Play Games Platform is currently running in an older version of the Google Play games
        /// services API and a newer version is required.
        /// </summary>
        
        /// <remarks>
        /// The Play Games Platform should be updated when Wall Fall is updated.
        /// Therefore, receiving an error code with this value probably indicates that
        /// the Play Games Platform is out of date and needs to be updated.
        /// If you receive an error code with this value, please contact the
        /// Play Games Platform team for more information.
        /// </remarks>
        // Constant "ERROR_VERSION_UPDATE_REQUIRED" (6) of type QuestUiResult
        VersionUpdateRequired = 6,

        // Constant "ERROR_TIMEOUT" (7) of type QuestUiResult
        Timeout = 7,

        // Constant "ERROR_UI_BUSY" (8) of type QuestUiResult
        UiBusy = 8,
    }

}

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Event visibility. Used to filter results to get only incremental changes
    /// on a subsequent data load.
    /// </summary>
    public enum EventVisibility
    {
        // Constant "HIDDEN" (1) of type EventVisibility
        Hidden = 1,

        // Constant "REVEALED" (2) of type EventVisibility
        Revealed = 2,
    }

    /// <summary>
    /// A read-only view of an event. CurrentCount is ulong, so it is never negative.
    /// </summary>
    public interface IEvent
    {
        string Id {
            get;
        }

        string Name {
            get;
        }

        string Description {
            get;
        }

        string ImageUrl {
            get;
        }

        ulong CurrentCount {
            get;
        }

        EventVisibility Visibility {
            get;
        }
    }
}



namespace GooglePlayGames.BasicApi.Nearby
{
    using System;
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// Zero means success here, unlike ResponseStatus, where success is 1.
    /// </summary>
    public enum InitializationStatus
    {
        // Constant "SUCCESS" (0) of type InitializationStatus
        Success = 0,

        // Constant "VERSION_UPDATE_REQUIRED" (1) of type InitializationStatus
        VersionUpdateRequired = 1,

        // Constant "INTERNAL_ERROR" (2) of type InitializationStatus
        InternalError = 2,
    }

    /// <summary>
    /// A found endpoint comes with full details, but a lost one comes only by id. Keep found
    /// endpoints keyed by id to match them up.
    /// </summary>
    public interface IDiscoveryListener
    {
        void OnEndpointFound(GooglePlayGames.BasicApi.Nearby.EndpointDetails discoveredEndpoint);

        void OnEndpointLost(string lostEndpointId);
    }

    /// <summary>
    /// Each message says whether it came over the reliable channel. A disconnect is reported by
    /// endpoint id alone.
    /// </summary>
    public interface IMessageListener
    {
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}



namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// An abstract interface to the Quest object.
    /// </summary>
    public interface IQuest
    {
        /// <summary>
        /// Gets the quest ID.
        /// </summary>
        string Id {
            get;
        }

        /// <summary>
        /// Gets the import name of the quest.
        /// </summary>
        string Name {
            get;
        }

        /// <summary>
        /// Gets the descriptive text for the quest.
        /// </summary>
        string Description {
            get;
        }

        /// <summary>
        /// Gets the URL to the banner image, null if none.
        /// </summary>
        string BannerUrl {
            get;
        }

        /// <summary>
        /// Gets the URL of the quest icon.
        /// </summary>
        string IconUrl {
            get;
        }

        /// <summary>
        /// The quest's start time as determined by the server.
        /// </summary>
        System.DateTime StartTime {
            get;
        }

		/// <summary>
		/// The quest's end time as determined by the server.
		/// </summary>
        System.DateTime ExpirationTime {
            get;
        }

        /// <summary>
        /// Specifies when the quest was accepted (if applicable), or null if the quest hasn't been accepted. 
        /// </summary>
        System.Nullable<System.DateTime> AcceptedTime {
            get;
        }

        /// <summary>
        /// Current quest milestone, or null if not available in this context.
        /// </summary>
        [Obsolete("Quests are being removed in 2018.")]
        IQuestMilestone Milestone {
            get;
        }

        /// <summary>
        /// The state of the quest with respect to the local player.
        /// </summary>
        QuestState State {
            get;
        }
    }

    /// <summary>
    /// CurrentCount and TargetCount are both ulong, so divide them as floating point. As ulong, 3 /
    /// 4 gives 0, not 0.75.
    /// </summary>
    [Obsolete("Quests are being removed in 2018.")]
    public interface IQuestMilestone
    {

        // Getter for property Id.
        string Id {
            get;
        }

        // Getter for property EventId.
        string EventId {
            get;
        }

        // Getter for property QuestId.
        string QuestId {
            get;
        }

        // Getter for property CurrentCount.
        ulong CurrentCount {
            get;
        }

        // Getter for property TargetCount.
        ulong TargetCount {
            get;
        }

        // Getter for property CompletionRewardData.
        byte[] CompletionRewardData {
            get;
        }

        // Getter for property State.
        MilestoneState State {
            get;
        }
    }
}
namespace GooglePlayGames.BasicApi.Quests
{
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// Values returned indicating the state of a quest.
    /// </summary>
    public enum MilestoneState
    {
        // Constant "NOT_STARTED" (1) of type QuestMilestoneState
        NotStarted = 1,

        // Constant "NOT_COMPLETED" (2) of type QuestMilestoneState
        NotCompleted = 2,

        // Constant "COMPLETED_NOT_CLAIMED" (3) of type QuestMilestoneState
        CompletedNotClaimed = 3,

        // Constant "CLAIMED" (4) of type QuestMilestoneState
        Claimed = 4,
    }
}


namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Receives both conflicting versions with their data. The resolver passed in picks the one to
    /// keep through ChooseMetadata.
    /// </summary>
    public delegate void ConflictCallback(IConflictResolver resolver,
        ISavedGameMetadata original, byte[] originalData,
        ISavedGameMetadata unmerged, byte[] unmergedData);

    /// <summary>
    /// Strategy for OpenWithAutomaticConflictResolution. Zero is a real choice here, not an unset
    /// value.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        // Constant "USE_LONGEST_PLAYTIME" (0) of type ConflictResolutionStrategy
        UseLongestPlaytime = 0,

        // Constant "USE_ORIGINAL" (1) of type ConflictResolutionStrategy
        UseOriginal = 1,

        // Constant "USE_UNMERGED" (2) of type ConflictResolutionStrategy
        UseUnmerged = 2,
    }

    /// <summary>
    /// Call ChooseMetadata with one of the two metadata objects given to ConflictCallback.
    /// </summary>
    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    /// <summary>
    /// Every operation reports through a callback except Delete and, so Delete's outcome is never
    /// reported back.
    /// </summary>
    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
                                                 ConflictResolutionStrategy resolutionStrategy,
                                                 Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void OpenWithManualConflictResolution(string filename, DataSource source,
                                              bool prefetchDataOnConflict, ConflictCallback conflictCallback,
                                              Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// maxDisplayedSavedGames is unsigned, so it cannot be negative. The two flags turn the
        /// create and delete options in the picker on or off.
        /// </summary>
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
                                   bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, 
                          byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

	    void Delete(ISavedGameMetadata metadata);
    }

    /// <summary>
    /// IsOpen and the descriptive fields come from the platform. TotalTimePlayed and
    /// LastModifiedTimestamp have no null form.
    /// </summary>
    public interface ISavedGameMetadata
    {
        bool IsOpen {
            get;
        }

        string Filename {
            get;
        }

        string Description {
            get;
        }

        string CoverImageURL {
            get;
        }

        TimeSpan TotalTimePlayed {
            get;
        }

        DateTime LastModifiedTimestamp {
            get;
        }
    }

	/// <summary>
	/// Success is the only positive value, so a sign test separates it from the four errors.
	/// </summary>
	public enum SavedGameRequestStatus
	{
		// Constant "SUCCESS" (1) of type SavedGameRequestStatus
		Success = 1,

		// Constant "ERROR_TIMEOUT" (-1) of type SavedGameRequestStatus
		TimeoutError = -1,

		// Constant "ERROR_INTERNAL" (-2) of type SavedGameRequestStatus
		InternalError = -2,

		// Constant "ERROR_AUTHENTICATION" (-3) of type SavedGameRequestStatus
		AuthenticationError = -3,

		// Constant "ERROR_BAD_INPUT" (-4) of type SavedGameRequestStatus
		BadInputError = -4,

	}

	/// <summary>
	/// Both non-error results are positive. Closing the picker gives 2 here, while
	/// UIStatus.UserClosedUI is -6, so one sign test cannot serve both enums.
	/// </summary>
	public enum SelectUIStatus
	{
        // Constant "SAVED_GAME_SELECTED" (1) of type UIStatus
        SavedGameSelected = 1,
		/// <summary>
		/// Signifies that the user closed the saved games UI.
		/// </summary>
        // Constant "USER_CLOSED_UI" (2) of type UIStatus
        UserClosedUI = 2,

        /// <summary>
        /// InternalError is -1 here but -2 in UIStatus and SavedGameRequestStatus, and -1 there
        /// means a timeout. Convert between these enums by name, never by casting the number.
        /// </summary>
        InternalError = -1,

        // Constant "ERROR_TIMEOUT" (-2) of type UIStatus
        TimeoutError = -2,

        // Constant "ERROR_AUTHENTICATION" (-3) of type UIStatus
        AuthenticationError = -3,

        // Constant "ERROR_BAD_INPUT" (-4) of type UIStatus
        BadInputError = -4,

    }
}
