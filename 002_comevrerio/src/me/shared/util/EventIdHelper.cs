using System;
namespace com.evrerio.me.shared.util
{
/// <summary> This is the central place to create or parse eventIds.</summary>
public class EventIdHelper
{
    public const char EVENTID_SEPARATOR = '|';
    
    /// <summary> * This Method creates the unique eventId that identifies a seed. This
    /// is * just feedId comma seed. Note that the eventId is used not only
    /// as * Evrerio-Id on the client, but also as a DB-Key on the server.
    /// Thus, * we must be extra careful with inserting feedIds here,
    /// because they have * to be secure, or even obfuscated.
    /// *
    /// </summary>
    /// <param name="feedId">
    /// </param>
    /// <param name="seedId">
    /// </param>
    /// <returns> the eventId, or in Evrerio terms: the proxA footer
    /// 
    /// </returns>
    public static System.String createEventId(long feedId, System.String seedId)
    {
        // Example: feedId 42 and seedId "abc" give "42|abc"; a null seedId appends nothing, giving
        // "42|".
        System.Text.StringBuilder strBuf = new System.Text.StringBuilder(feedId.ToString());
        strBuf.Append(EVENTID_SEPARATOR);
        strBuf.Append(seedId);
        return strBuf.ToString();
    }
    
    /// <summary>
    /// Example: myFeedId 7, target 9, token "t" give "7|9|t".
    /// </summary>
    public static System.String createProximityEventId(long myFeedId, long feedIdOfTarget, System.String accessTokenOfTarget)
    {
        System.Text.StringBuilder strBuf = new System.Text.StringBuilder(myFeedId.ToString());
        strBuf.Append(EVENTID_SEPARATOR);
        strBuf.Append(feedIdOfTarget.ToString());
        strBuf.Append(EVENTID_SEPARATOR);
        strBuf.Append(accessTokenOfTarget);
        return strBuf.ToString();
    }
    
    /// <summary>
    /// Same as createProximityEventId with the two feed ids swapped, so (7, 9, "t") gives "9|7|t".
    /// This equals the id the other side builds for itself.
    /// </summary>
    public static System.String createProximityEventIdOfTarget(long myFeedId, long feedIdOfTarget, System.String accessTokenOfTarget)
    {
        System.Text.StringBuilder strBuf = new System.Text.StringBuilder(feedIdOfTarget.ToString());
        strBuf.Append(EVENTID_SEPARATOR);
        strBuf.Append(myFeedId.ToString());
        strBuf.Append(EVENTID_SEPARATOR);
        strBuf.Append(accessTokenOfTarget);
        return strBuf.ToString();
    }
}
}
