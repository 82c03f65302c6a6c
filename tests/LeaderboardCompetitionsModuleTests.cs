/*
 * Tests LeaderboardCompetitionsModule and its Admin against InMemoryBackend. The constructor seeds
 * three competitions (spring running, winter ended an hour ago, rival in another app) and rebuilds
 * the static core for "test-app". Each test then checks one part: filtering by app, end time and
 * limit; placing and formatting of scores; joining leaderboards; the text of the summaries; admin
 * add, update and delete; and argument guards that throw before any request, proven with a
 * recording backend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LANVEVEX;
using LANVEVEX.ImplDependencies.Core.Functions;
using LANVEVEX.Model;
using LANVEVEX.Modules.Leaderboard;
using LANVEVEX.Modules.LeaderboardCompetitions;
using LANVEVEX.Stubs;
using Xunit;

// LANVEVEXCoreBuilder.I is static and each test makes its own, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANVEVEX.Tests
{
    public class LeaderboardCompetitionsModuleTests
    {
        private const string App = "test-app";
        /// <summary>
        /// Taken once when the class is first used and shared by every test, so the backend's own
        /// clock at request time is always at or past it; winter's end of Now - 3600000 is
        /// therefore already behind the request time.
        /// </summary>
        private static readonly long Now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        private readonly InMemoryBackend _backend = new InMemoryBackend();
        private readonly LeaderboardCompetitionsModule _module;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a fresh backend
        /// holding only these three competitions and from a fresh builder.
        /// </summary>
        public LeaderboardCompetitionsModuleTests()
        {
            _backend.competitions.Add(Competition("spring", App, Now + 3600000));
            _backend.competitions.Add(Competition("winter", App, Now - 3600000));
            _backend.competitions.Add(Competition("rival", "other-app", Now + 3600000));
            LANVEVEXCoreBuilder.CreateInstance(App, _backend);
            _module = LANVEVEXCoreBuilder.I.AddModule(new LeaderboardCompetitionsModule());
        }

        /// <summary>
        /// Every competition built here has request name id + "-request", leaderboards id + "-a"
        /// and id + "-b", the tag "cup" and decimalOffset 1; its start is left at 0.
        /// </summary>
        private static LeaderboardCompetitionData Competition(string id, string appId, long end)
        {
            return new LeaderboardCompetitionData
            {
                id = id,
                appIds = new List<string> { appId },
                requestName = id + "-request",
                name = id + " cup",
                leaderboardIds = new List<string> { id + "-a", id + "-b" },
                tags = new List<string> { "cup" },
                decimalOffset = 1,
                time = new TimeInfo { end = end }
            };
        }

        /// <summary>
        /// Keeps the backend's order, which is the order the competitions were added in.
        /// </summary>
        private static List<string> Ids(LeaderboardCompetitionsResponseData response)
        {
            return response.leaderboardCompetitions.Select(c => c.id).ToList();
        }

        [Fact]
        public async Task GetByIdAsksForTheBuildersAppAndObservesCancellation()
        {
            LeaderboardCompetitionResponseData response = await _module.GetLeaderboardCompetitionByIdAsync("spring");

            Assert.Equal("spring cup", response.leaderboardCompetition.name);
            Assert.Equal(new[] { "spring-a", "spring-b" }, response.leaderboards.Select(l => l.id));
            // rival exists only in "other-app", so the lookup with the builder's app finds nothing
            // and the backend throws.
            await Assert.ThrowsAsync<InvalidOperationException>(() => _module.GetLeaderboardCompetitionByIdAsync("rival"));
            // The token is already cancelled, so the backend throws before answering;
            // ThrowsAnyAsync also accepts types derived from OperationCanceledException.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => _module.GetLeaderboardCompetitionByIdAsync("spring", cancellationToken: new CancellationToken(true)));
        }

        [Fact]
        public async Task GetByIdsSendsTheTimestampAndLimitOptions()
        {
            List<string> ids = new List<string> { "spring", "winter", "rival" };

            // winter is dropped because it has ended and rival because it is not in "test-app",
            // leaving spring only.
            Assert.Equal(new[] { "spring" }, Ids(await _module.GetLeaderboardCompetitionsByIdsAsync(ids, App)));
            // Ignoring the timestamp brings winter back; rival is still outside the app.
            Assert.Equal(new[] { "spring", "winter" }, Ids(await _module.GetLeaderboardCompetitionsByIdsAsync(ids, App, ignoreTimestamp: true)));
            // The limit takes the first match in stored order, which is spring.
            Assert.Equal(new[] { "spring" }, Ids(await _module.GetLeaderboardCompetitionsByIdsAsync(ids, App, limit: 1, ignoreTimestamp: true)));
        }

        [Fact]
        public async Task GetByRequestNameUsesTheGivenAppId()
        {
            // rival is found only because "other-app" is the app id sent with the request.
            LeaderboardCompetitionResponseData response = await _module.GetLeaderboardCompetitionByRequestNameAsync("rival-request", "other-app");

            Assert.Equal("rival", response.leaderboardCompetition.id);
        }

        [Fact]
        public async Task GetByRequestNamesSendsStartAfter()
        {
            List<string> names = new List<string> { "spring-request", "winter-request" };

            // startAfter 0 replaces the default of the current time, so winter's end, Now -
            // 3600000, passes end >= startAfter and winter is kept.
            LeaderboardCompetitionsResponseData response = await _module.GetLeaderboardCompetitionsByRequestNamesAsync(names, App, 10, startAfter: 0);

            Assert.Equal(new[] { "spring", "winter" }, Ids(response));
        }

        [Fact]
        public async Task GetByAppIdsReturnsTheCompetitionsOfThoseApps()
        {
            // Only rival lists "other-app", although the builder's app is "test-app".
            LeaderboardCompetitionsResponseData response = await _module.GetLeaderboardCompetitionsByAppIdsAsync(new List<string> { "other-app" }, 10);

            Assert.Equal(new[] { "rival" }, Ids(response));
        }

        [Fact]
        public async Task GetByTagsReturnsTheAppsRunningCompetitionsWithUserData()
        {
            // No score is set; what matters is that the user is the backend's current user, so the
            // participation shows up in the user data.
            _backend.participations.Add(new Participation { competitionId = "spring", userId = _backend.currentUserId, leaderboardId = "spring-b" });

            LeaderboardCompetitionsResponseData response = await _module.GetLeaderboardCompetitionsByTagsAsync(App, new List<string> { "cup" }, 10, withUserData: true);

            // winter also carries the tag "cup" but has ended, so spring alone is returned and has
            // the single participation.
            Assert.Equal(new[] { "spring" }, Ids(response));
            Assert.Equal(new[] { "spring-b" }, Assert.Single(response.participations).participationLeaderboardIds);
        }

        [Fact]
        public async Task GetEntriesPlacesScoresWithinEachLeaderboard()
        {
            // Scores are grouped by leaderboard in the order first seen, spring-a before spring-b,
            // and sorted highest first because spring does not invert the order.
            _backend.participations.Add(new Participation { competitionId = "spring", userId = "a", leaderboardId = "spring-a", score = 150 });
            _backend.participations.Add(new Participation { competitionId = "spring", userId = "b", leaderboardId = "spring-b", score = 50 });
            _backend.participations.Add(new Participation { competitionId = "spring", userId = "c", leaderboardId = "spring-a", score = 300 });

            LeaderboardCompetitionEntriesResponseData response = await _module.GetLeaderboardCompetitionEntriesAsync(App, "spring");

            // spring-a: 300 / 10^1 = 30.0 in place 1, 150 / 10 = 15.0 in place 2; spring-b
            // restarts at place 1 with 50 / 10 = 5.0, formatted with one decimal.
            Assert.Equal(new[] { "spring-a 1 30.0", "spring-a 2 15.0", "spring-b 1 5.0" },
                response.entries.Select(e => e.leaderboardId + " " + e.place + " " + e.formattedScore));
        }

        [Fact]
        public async Task ParticipateJoinsTheFirstLeaderboardThenTheOneAskedFor()
        {
            // A null leaderboard id joins the first leaderboard, spring-a; the second call adds
            // spring-b, so the ids come back in joining order.
            await _module.ParticipateAsync("spring", null);
            LeaderboardCompetitionResponseData response = await _module.ParticipateAsync("spring", "spring-b");

            // Assert.Single holds because both joins belong to one competition and are merged into
            // one participation entry.
            Assert.Equal(new[] { "spring-a", "spring-b" }, Assert.Single(response.participations).participationLeaderboardIds);
        }

        [Fact]
        public async Task SummaryPrintsTheCompetitionItsLeaderboardsAndParticipations()
        {
            // competitions[0] is spring; the reward is set before the call so the answer carries
            // it.
            _backend.competitions[0].rewardsAtReset = new List<LeaderboardReward> { new LeaderboardReward { placeFrom = 1, placeTo = 3, reward = "chest" } };
            LeaderboardCompetitionResponseData response = await _module.ParticipateAsync("spring", null);

            string text = response.ToString();

            Assert.Contains("Name: spring cup" + Environment.NewLine, text);
            Assert.Contains("Rewards At Reset:" + Environment.NewLine + "Places: 1 - 3" + Environment.NewLine + "Reward: chest", text);
            // Competition never sets a start, so it prints as 0.
            Assert.Contains("Time: Start: 0, End: " + (Now + 3600000) + Environment.NewLine, text);
            Assert.Contains("Leaderboards:" + Environment.NewLine + "Leaderboard ID: spring-a", text);
            // The participate answer always includes the user data, which is why the participation
            // list is printed.
            Assert.Contains("Participation Leaderboard Ids:" + Environment.NewLine + "spring-a" + Environment.NewLine, text);
        }

        [Fact]
        public async Task AdminAddStoresTheCompetitionUnderANewId()
        {
            LeaderboardCompetitionsModule.Admin admin = LANVEVEXCoreBuilder.I.AddModule(new LeaderboardCompetitionsModule.Admin());
            LeaderboardCompetitionData summer = Competition("summer", App, Now + 3600000);
            // With no id the backend generates one, so the test reads the id back from the add
            // answer.
            summer.id = null;

            LeaderboardCompetitionResponseData added = await admin.AddCompetitionAsync(summer);
            LeaderboardCompetitionResponseData fetched = await _module.GetLeaderboardCompetitionByIdAsync(added.leaderboardCompetition.id);

            Assert.False(string.IsNullOrEmpty(fetched.leaderboardCompetition.id));
            Assert.Equal("summer cup", fetched.leaderboardCompetition.name);
            Assert.Equal(_backend.currentUserId, fetched.leaderboardCompetition.createdBy);
            // createdAt comes from the backend clock at add time, which is never earlier than Now.
            Assert.True(fetched.leaderboardCompetition.createdAt >= Now);
        }

        [Fact]
        public async Task AdminUpdateReplacesTheCompetitionAndKeepsItsCreation()
        {
            LeaderboardCompetitionsModule.Admin admin = LANVEVEXCoreBuilder.I.AddModule(new LeaderboardCompetitionsModule.Admin());
            // The added answer carries the createdAt the backend set; the update keeps the stored
            // creation time, so the fetched value must equal it.
            LeaderboardCompetitionData summer = (await admin.AddCompetitionAsync(Competition("summer", App, Now + 3600000))).leaderboardCompetition;
            summer.name = "Summer Cup";

            await admin.UpdateCompetitionAsync(summer);
            LeaderboardCompetitionData fetched = (await _module.GetLeaderboardCompetitionByIdAsync("summer")).leaderboardCompetition;

            Assert.Equal("Summer Cup", fetched.name);
            Assert.Equal(summer.createdAt, fetched.createdAt);
        }

        [Fact]
        public async Task AdminDeleteRemovesTheCompetition()
        {
            LeaderboardCompetitionsModule.Admin admin = LANVEVEXCoreBuilder.I.AddModule(new LeaderboardCompetitionsModule.Admin());

            // The answer holds the removed competition, and a later lookup of the same id finds
            // nothing and throws.
            LeaderboardCompetitionResponseData deleted = await admin.DeleteCompetitionAsync("spring");

            Assert.Equal("spring cup", deleted.leaderboardCompetition.name);
            await Assert.ThrowsAsync<InvalidOperationException>(() => _module.GetLeaderboardCompetitionByIdAsync("spring"));
        }

        [Fact]
        public void SummariesTellNullFromEmpty()
        {
            // Every list of this competition and response is null, so each summary section is
            // expected to print its "None" or "No ..." text.
            string nulls = new LeaderboardCompetitionEntriesResponseData { leaderboardCompetition = new LeaderboardCompetitionData() }.ToString();
            // Empty lists instead of null: no section may print a "No " text, the app ids line is
            // empty, and a participation with no leaderboards prints "Not participating".
            string empties = new LeaderboardCompetitionEntriesResponseData
            {
                leaderboardCompetition = new LeaderboardCompetitionData { appIds = new List<string>(), rewardsAtReset = new List<LeaderboardReward>() },
                leaderboards = new List<LeaderboardData>(),
                participations = new List<LeaderboardCompetitionParticipationData> { new LeaderboardCompetitionParticipationData() },
                entries = new List<LeaderboardCompetitionEntry>()
            }.ToString();
            string list = new LeaderboardCompetitionsResponseData().ToString();

            Assert.Contains("App IDs: None", nulls);
            Assert.Contains("No rewards", nulls);
            Assert.Contains("Time: None", nulls);
            Assert.Contains("No leaderboards", nulls);
            Assert.Contains("No Participations", nulls);
            Assert.Contains("No entries", nulls);
            Assert.Contains("App IDs: " + Environment.NewLine, empties);
            Assert.Contains("Not participating", empties);
            Assert.DoesNotContain("No ", empties);
            Assert.Contains("No leaderboard competitions", list);
            Assert.Equal("No competition data", new LeaderboardCompetitionResponseData().ToString().Split(Environment.NewLine)[1]);
        }

        [Fact]
        public async Task GuardsRejectMissingArgumentsBeforeAnyRequest()
        {
            // This backend answers every request with a null reference, so any request that
            // slipped past a guard would fail and would also be recorded.
            Recorder backend = new Recorder();
            // Replaces the builder made in the constructor, so the module below sends through the
            // recorder.
            LANVEVEXCoreBuilder.CreateInstance(App, backend);
            LeaderboardCompetitionsModule module = LANVEVEXCoreBuilder.I.AddModule(new LeaderboardCompetitionsModule());
            List<string> none = new List<string>();

            // ThrowsAsync matches the exact type, so null must give ArgumentNullException and the
            // empty string the plain ArgumentException in the next line.
            Assert.Equal("id", (await Assert.ThrowsAsync<ArgumentNullException>(() => module.GetLeaderboardCompetitionByIdAsync(null))).ParamName);
            Assert.Equal("id", (await Assert.ThrowsAsync<ArgumentException>(() => module.GetLeaderboardCompetitionByIdAsync(""))).ParamName);
            Assert.Equal("ids", (await Assert.ThrowsAsync<ArgumentNullException>(() => module.GetLeaderboardCompetitionsByIdsAsync(null, App))).ParamName);
            Assert.Equal("ids", (await Assert.ThrowsAsync<ArgumentException>(() => module.GetLeaderboardCompetitionsByIdsAsync(none, App))).ParamName);
            Assert.Equal("requestName", (await Assert.ThrowsAsync<ArgumentException>(() => module.GetLeaderboardCompetitionByRequestNameAsync("", App))).ParamName);
            Assert.Equal("requestNames", (await Assert.ThrowsAsync<ArgumentException>(() => module.GetLeaderboardCompetitionsByRequestNamesAsync(none, App, 10))).ParamName);
            Assert.Equal("appIds", (await Assert.ThrowsAsync<ArgumentException>(() => module.GetLeaderboardCompetitionsByAppIdsAsync(none, 10))).ParamName);
            Assert.Equal("tags", (await Assert.ThrowsAsync<ArgumentException>(() => module.GetLeaderboardCompetitionsByTagsAsync(App, none, 10))).ParamName);
            Assert.Equal("id", (await Assert.ThrowsAsync<ArgumentException>(() => module.GetLeaderboardCompetitionEntriesAsync(App, ""))).ParamName);
            Assert.Equal("id", (await Assert.ThrowsAsync<ArgumentNullException>(() => module.ParticipateAsync(null, "spring-a"))).ParamName);
            LeaderboardCompetitionsModule.Admin admin = LANVEVEXCoreBuilder.I.AddModule(new LeaderboardCompetitionsModule.Admin());
            Assert.Equal("competitionData", (await Assert.ThrowsAsync<ArgumentNullException>(() => admin.AddCompetitionAsync(null))).ParamName);
            Assert.Equal("competitionData", (await Assert.ThrowsAsync<ArgumentNullException>(() => admin.UpdateCompetitionAsync(null))).ParamName);
            Assert.Equal("competitionId", (await Assert.ThrowsAsync<ArgumentException>(() => admin.DeleteCompetitionAsync(""))).ParamName);
            // No name was recorded, so every guard threw before GetHttpsRequest was reached.
            Assert.Empty(backend.requests);
        }

        /// <summary>
        /// Records each backend function asked for, so a test can see that none was.
        /// </summary>
        private sealed class Recorder : IFunctions
        {
            public readonly List<string> requests = new List<string>();

            public IHttpsCallableReference GetHttpsRequest(string name)
            {
                requests.Add(name);
                return null;
            }
        }
    }
}
