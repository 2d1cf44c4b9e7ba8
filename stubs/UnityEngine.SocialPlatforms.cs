// Stand-in for the engine's social platform types (namespace UnityEngine.SocialPlatforms) that
// the game services use: a leaderboard score, a user profile and the query scopes.
namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
        string userID { get; }
    }

    public interface IUserProfile
    {
        string userName { get; }
    }

    public enum TimeScope { AllTime }

    public enum UserScope { Global }
}
