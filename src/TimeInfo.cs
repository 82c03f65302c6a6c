using System.Text;

namespace LANVEVEX.Model
{
    /// <summary>
    /// When a leaderboard competition starts and ends.
    /// </summary>
    [System.Serializable]
    public class TimeInfo
    {
        /// <summary>
        /// Timestamp of the start, in milliseconds.
        /// </summary>
        public long start;

        /// <summary>
        /// Timestamp of the end, in milliseconds.
        /// </summary>
        public long end;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Start: ").Append(start).Append(", End: ").Append(end);
            return sb.ToString();
        }
    }
}
