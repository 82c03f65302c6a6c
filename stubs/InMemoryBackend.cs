// Stand-in for the game's backend, which can't be had here; it is not the real backend. A plain
// in-memory IFunctions that answers the leaderboardCompetitions-* functions from the competitions
// and participations its caller fills, for one current user.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using LANVEVEX.ImplDependencies.Core.Functions;
using LANVEVEX.Modules.Leaderboard;
using LANVEVEX.Modules.LeaderboardCompetitions;

namespace LANVEVEX.Stubs
{
    /// <summary>
    /// One user's place in one leaderboard of a competition, with the user's score there.
    /// </summary>
    public sealed class Participation
    {
        public string competitionId;
        public string userId;
        public string leaderboardId;
        public int score;
        public long createdAt;
    }

    /// <summary>
    /// In-memory stand-in for the backend's leaderboard competition functions.
    /// </summary>
    public sealed class InMemoryBackend : IFunctions
    {
        /// <summary>
        /// How many competitions a list answer holds when no limit is sent.
        /// </summary>
        public const int DefaultLimit = 10;

        public readonly List<LeaderboardCompetitionData> competitions = new List<LeaderboardCompetitionData>();
        public readonly List<Participation> participations = new List<Participation>();
        public string currentUserId = "user-1";

        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

        public IHttpsCallableReference GetHttpsRequest(string name)
        {
            return new Callable(this, name);
        }

        private sealed class Callable : IHttpsCallableReference
        {
            private readonly InMemoryBackend _backend;
            private readonly string _name;

            public Callable(InMemoryBackend backend, string name)
            {
                _backend = backend;
                _name = name;
            }

            public Task<TResult> CallAsync<TPayload, TResult>(TPayload payload, CancellationToken cancellationToken = default)
            {
                cancellationToken.ThrowIfCancellationRequested();
                object answer = _backend.Answer(_name, (Dictionary<string, object>)(object)payload);
                // The answer goes back as a copy, as if it had crossed the wire.
                return Task.FromResult(Copy<TResult>(answer));
            }
        }

        private object Answer(string name, Dictionary<string, object> p)
        {
            switch (name)
            {
                case "leaderboardCompetitions-getById":
                    return Single<LeaderboardCompetitionResponseData>(FindById(p, (string)p["id"]), Flag(p, "withUserData"));
                case "leaderboardCompetitions-getByRequestName":
                    return Single<LeaderboardCompetitionResponseData>(Find(p, c => c.requestName == (string)p["requestName"]), Flag(p, "withUserData"));
                case "leaderboardCompetitions-getByIds":
                    return Many(p, "ids", c => new[] { c.id });
                case "leaderboardCompetitions-getByRequestNames":
                    return Many(p, "requestNames", c => new[] { c.requestName });
                case "leaderboardCompetitions-getByAppIds":
                    return Many(p, "appIds", c => c.appIds);
                case "leaderboardCompetitions-getByTags":
                    return Many(p, "tags", c => c.tags);
                case "leaderboardCompetitions-getEntries":
                    return Entries(FindById(p, (string)p["id"]), Flag(p, "withUserData"));
                case "leaderboardCompetitions-participate":
                    return Participate(FindById(p, (string)p["id"]), (string)p["leaderboardId"]);
                case "leaderboardCompetitions-add":
                    return Add(Copy<LeaderboardCompetitionData>(p["leaderboardCompetition"]));
                case "leaderboardCompetitions-update":
                    return Update(p, Copy<LeaderboardCompetitionData>(p["leaderboardCompetition"]));
                case "leaderboardCompetitions-delete":
                    return Delete(FindById(p, (string)p["id"]));
                default:
                    throw new InvalidOperationException("Unknown backend function: " + name);
            }
        }

        private LeaderboardCompetitionsResponseData Many(Dictionary<string, object> p, string key, Func<LeaderboardCompetitionData, IEnumerable<string>> keysOf)
        {
            List<string> wanted = (List<string>)p[key];
            long startAfter = (long?)p["startAfter"] ?? Now();
            bool ignoreTimestamp = Flag(p, "ignoreTimestamp");
            List<LeaderboardCompetitionData> found = InApp(p)
                .Where(c => keysOf(c)?.Any(wanted.Contains) == true)
                .Where(c => ignoreTimestamp || c.time == null || c.time.end >= startAfter)
                .Take((int?)p["limit"] ?? DefaultLimit)
                .ToList();
            return new LeaderboardCompetitionsResponseData
            {
                leaderboardCompetitions = found,
                leaderboards = LeaderboardsOf(found),
                participations = Flag(p, "withUserData") ? UserParticipations(found) : null
            };
        }

        private LeaderboardCompetitionEntriesResponseData Entries(LeaderboardCompetitionData c, bool withUserData)
        {
            LeaderboardCompetitionEntriesResponseData response = Single<LeaderboardCompetitionEntriesResponseData>(c, withUserData);
            response.entries = participations
                .Where(x => x.competitionId == c.id)
                .GroupBy(x => x.leaderboardId)
                .SelectMany(board => (c.invertSortOrder ? board.OrderBy(x => x.score) : board.OrderByDescending(x => x.score))
                    .Select((x, i) => new LeaderboardCompetitionEntry
                    {
                        leaderboardId = x.leaderboardId,
                        score = x.score,
                        formattedScore = (x.score / (decimal)Math.Pow(10, c.decimalOffset)).ToString("F" + Math.Max(0, c.decimalOffset), CultureInfo.InvariantCulture),
                        place = i + 1
                    }))
                .ToList();
            return response;
        }

        private LeaderboardCompetitionResponseData Participate(LeaderboardCompetitionData c, string leaderboardId)
        {
            leaderboardId = leaderboardId ?? c.leaderboardIds?.FirstOrDefault();
            if (c.leaderboardIds?.Contains(leaderboardId) != true)
            {
                throw new InvalidOperationException("Leaderboard " + leaderboardId + " is not in competition " + c.id + ".");
            }
            if (!participations.Any(x => x.competitionId == c.id && x.userId == currentUserId && x.leaderboardId == leaderboardId))
            {
                participations.Add(new Participation { competitionId = c.id, userId = currentUserId, leaderboardId = leaderboardId, createdAt = Now() });
            }
            return Single<LeaderboardCompetitionResponseData>(c, true);
        }

        private LeaderboardCompetitionResponseData Add(LeaderboardCompetitionData c)
        {
            if (string.IsNullOrEmpty(c.id))
            {
                c.id = Guid.NewGuid().ToString("N");
            }
            if (competitions.Any(x => x.id == c.id))
            {
                throw new InvalidOperationException("Leaderboard competition " + c.id + " already exists.");
            }
            c.createdAt = c.updatedAt = Now();
            c.createdBy = c.updatedBy = currentUserId;
            competitions.Add(c);
            return Single<LeaderboardCompetitionResponseData>(c, false);
        }

        private LeaderboardCompetitionResponseData Update(Dictionary<string, object> p, LeaderboardCompetitionData c)
        {
            LeaderboardCompetitionData stored = FindById(p, c.id);
            c.createdAt = stored.createdAt;
            c.createdBy = stored.createdBy;
            c.updatedAt = Now();
            c.updatedBy = currentUserId;
            competitions[competitions.IndexOf(stored)] = c;
            return Single<LeaderboardCompetitionResponseData>(c, false);
        }

        private LeaderboardCompetitionResponseData Delete(LeaderboardCompetitionData c)
        {
            competitions.Remove(c);
            participations.RemoveAll(x => x.competitionId == c.id);
            return Single<LeaderboardCompetitionResponseData>(c, false);
        }

        private T Single<T>(LeaderboardCompetitionData c, bool withUserData) where T : LeaderboardCompetitionResponseData, new()
        {
            List<LeaderboardCompetitionData> found = new List<LeaderboardCompetitionData> { c };
            return new T
            {
                leaderboardCompetition = c,
                leaderboards = LeaderboardsOf(found),
                participations = withUserData ? UserParticipations(found) : null
            };
        }

        private List<LeaderboardData> LeaderboardsOf(List<LeaderboardCompetitionData> found)
        {
            return found.SelectMany(c => c.leaderboardIds ?? new List<string>()).Select(id => new LeaderboardData { id = id }).ToList();
        }

        private List<LeaderboardCompetitionParticipationData> UserParticipations(List<LeaderboardCompetitionData> found)
        {
            return found
                .Select(c => participations.Where(x => x.competitionId == c.id && x.userId == currentUserId).ToList())
                .Where(mine => mine.Count > 0)
                .Select(mine => new LeaderboardCompetitionParticipationData
                {
                    id = mine[0].competitionId,
                    participationLeaderboardIds = mine.Select(x => x.leaderboardId).ToList(),
                    createdAt = mine[0].createdAt,
                    updatedAt = mine[mine.Count - 1].createdAt
                })
                .ToList();
        }

        /// <summary>
        /// The competitions of the app that is sent, or all of them when no app id is sent.
        /// </summary>
        private IEnumerable<LeaderboardCompetitionData> InApp(Dictionary<string, object> p)
        {
            return competitions.Where(c => !p.TryGetValue("appId", out object appId) || (c.appIds != null && c.appIds.Contains((string)appId)));
        }

        private LeaderboardCompetitionData FindById(Dictionary<string, object> p, string id)
        {
            return Find(p, c => c.id == id);
        }

        private LeaderboardCompetitionData Find(Dictionary<string, object> p, Func<LeaderboardCompetitionData, bool> match)
        {
            return InApp(p).FirstOrDefault(match) ?? throw new InvalidOperationException("No leaderboard competition matches the request.");
        }

        private static bool Flag(Dictionary<string, object> p, string key)
        {
            return p.TryGetValue(key, out object value) && (bool)value;
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        private static T Copy<T>(object value)
        {
            return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value, value.GetType(), Json), Json);
        }
    }
}
