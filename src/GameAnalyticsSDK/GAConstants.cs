namespace GameAnalyticsSDK {

    /// <summary>
    /// Each enum here puts Undefined first, so a default value of 0 means unset.
    /// </summary>
    public enum GAGender {
        Undefined,
        male,
        female,
    };

    public enum GAResourceFlowType {
        Undefined,
        Source,	 // flow specifying that value was added to an economy item
        Sink	 // flow specifying that value was removed from an economy item
    };

    /// <summary>
    /// Start, Complete and Fail mark the start of a progression and how it ended.
    /// </summary>
    public enum GAProgressionStatus {
        Undefined,
        Start,    // Flow specifying the start of something
        Complete, // Flow specifying the successful completion of something
        Fail      // Flow specifying the unsuccessful completion of something
    };

    /// <summary>
    /// Severity rises from Debug up to Critical.
    /// </summary>
    public enum GAErrorSeverity {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    };
}
