/*
 * Seeds an in-memory backend with two competitions and two scores, builds the core for
 * "example-app" on it and adds a LeaderboardCompetitionsModule, then prints the answer of each
 * module query in turn, a participation and the weekly entries. CreateInstance must run before
 * LANVEVEXCoreBuilder.I is read, and the module can send requests only after AddModule has handed
 * it the core. The last call shows that an empty id is rejected with an ArgumentException.
 */
using System;
using System.Collections.Generic;
using LANVEVEX;
using LANVEVEX.Model;
using LANVEVEX.Modules.Leaderboard;
using LANVEVEX.Modules.LeaderboardCompetitions;
using LANVEVEX.Stubs;

// The in-memory stand-in plays the game's backend, filled with made-up competitions.
long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
InMemoryBackend backend = new InMemoryBackend();
// The end is 7 * 24 * 3600 * 1000 = 604,800,000 ms after now; the 1000L makes that last
// multiplication long.
backend.competitions.Add(new LeaderboardCompetitionData
{
    id = "weekly", appIds = new List<string> { "example-app" }, requestName = "weekly-race", name = "Weekly Race",
    leaderboardIds = new List<string> { "weekly-bronze", "weekly-silver" }, tags = new List<string> { "race" }, setBy = "player",
    decimalOffset = 2, rewardsAtReset = new List<LeaderboardReward> { new LeaderboardReward { placeFrom = 1, placeTo = 3, reward = "gold-chest" } },
    time = new TimeInfo { start = now, end = now + 7 * 24 * 3600 * 1000L }
});
// This competition lists both apps, so the request-name lookup for "other-app" below can find it.
backend.competitions.Add(new LeaderboardCompetitionData
{
    id = "daily", appIds = new List<string> { "example-app", "other-app" }, requestName = "daily-sprint", name = "Daily Sprint",
    leaderboardIds = new List<string> { "daily-all" }, tags = new List<string> { "sprint" }, invertSortOrder = true,
    time = new TimeInfo { start = now, end = now + 24 * 3600 * 1000L }
});
// With decimalOffset 2 and no inverted order, the entries print 9900 as 99.00 in place 1 and 4250
// as 42.50 in place 2 on weekly-bronze.
backend.participations.Add(new Participation { competitionId = "weekly", userId = "rival-1", leaderboardId = "weekly-bronze", score = 4250 });
backend.participations.Add(new Participation { competitionId = "weekly", userId = "rival-2", leaderboardId = "weekly-bronze", score = 9900 });

// Until this runs, LANVEVEXCoreBuilder.I is null and the next line would throw
// NullReferenceException.
LANVEVEXCoreBuilder.CreateInstance("example-app", backend);
LeaderboardCompetitionsModule module = LANVEVEXCoreBuilder.I.AddModule(new LeaderboardCompetitionsModule());

Console.WriteLine("== GetLeaderboardCompetitionByIdAsync");
Console.WriteLine(await module.GetLeaderboardCompetitionByIdAsync("weekly"));
Console.WriteLine("== GetLeaderboardCompetitionsByIdsAsync");
Console.WriteLine(await module.GetLeaderboardCompetitionsByIdsAsync(new List<string> { "weekly", "daily" }, "example-app"));
Console.WriteLine("== GetLeaderboardCompetitionByRequestNameAsync");
Console.WriteLine(await module.GetLeaderboardCompetitionByRequestNameAsync("daily-sprint", "other-app"));
Console.WriteLine("== GetLeaderboardCompetitionsByRequestNamesAsync");
Console.WriteLine(await module.GetLeaderboardCompetitionsByRequestNamesAsync(new List<string> { "weekly-race" }, "example-app", 5));
Console.WriteLine("== GetLeaderboardCompetitionsByAppIdsAsync");
Console.WriteLine(await module.GetLeaderboardCompetitionsByAppIdsAsync(new List<string> { "other-app" }, 5));
Console.WriteLine("== GetLeaderboardCompetitionsByTagsAsync");
Console.WriteLine(await module.GetLeaderboardCompetitionsByTagsAsync("example-app", new List<string> { "race", "sprint" }, 1));
Console.WriteLine("== ParticipateAsync");
// No leaderboard is named, so this backend puts the current user on the first one, weekly-bronze.
Console.WriteLine(await module.ParticipateAsync("weekly", null));
Console.WriteLine("== GetLeaderboardCompetitionEntriesAsync");
Console.WriteLine(await module.GetLeaderboardCompetitionEntriesAsync("example-app", "weekly", withUserData: true));

Console.WriteLine("== GetLeaderboardCompetitionByIdAsync with an empty id");
try
{
    // The empty id fails the module's argument guard before any backend request is made.
    await module.GetLeaderboardCompetitionByIdAsync("");
}
catch (ArgumentException e)
{
    Console.WriteLine(e.Message);
}
