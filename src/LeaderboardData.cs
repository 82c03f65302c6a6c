using System.Text;

namespace LANVEVEX.Modules.Leaderboard
{
    /// <summary>
    /// A leaderboard of a competition.
    /// </summary>
    [System.Serializable]
    public class LeaderboardData
    {
        /// <summary>
        /// The id of the leaderboard.
        /// </summary>
        public string id;

        /// <summary>
        /// The name of the leaderboard.
        /// </summary>
        public string name;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Leaderboard ID: ").AppendLine(id);
            sb.Append("Name: ").AppendLine(name);
            return sb.ToString();
        }
    }

    /// <summary>
    /// A reward given at reset to the participants placed within a range of places.
    /// </summary>
    [System.Serializable]
    public class LeaderboardReward
    {
        /// <summary>
        /// The first place the reward is given to.
        /// </summary>
        public int placeFrom;

        /// <summary>
        /// The last place the reward is given to.
        /// </summary>
        public int placeTo;

        /// <summary>
        /// What the reward gives.
        /// </summary>
        public string reward;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Places: ").Append(placeFrom).Append(" - ").AppendLine(placeTo.ToString());
            sb.Append("Reward: ").AppendLine(reward);
            return sb.ToString();
        }
    }
}
