using System.Threading;
using System.Threading.Tasks;
using LANVEVEX.Attributes;
using LANVEVEX.Utility;
using System.Collections.Generic;
using LANVEVEX.Modules.Leaderboard;
using System.Text;
using LANVEVEX.Model;
using LANVEVEX.ImplDependencies.Core.Functions;

namespace LANVEVEX.Modules.LeaderboardCompetitions
{
    /// <summary>
    /// Use this module to create and use a collection of leaderboards grouped together. Such a group of leaderboards is called a Leaderboard Competition.
    /// </summary>
    public class LeaderboardCompetitionsModule : BaseModule<LeaderboardCompetitionsModule>, IRGNModule
    {
        /// <summary>
        /// This method will return metadata of a single leaderboard competition.
        /// </summary>
        /// <param name="id">The id of the leaderboard competition to fetch.</param>
        /// <param name="withUserData">Set if user data should be loaded or not.</param>
        /// <param name="cancellationToken">If specified, the task will observe and respond to this cancellation token.</param>
        /// <returns>The fetched leaderboard competition metadata.</returns>
        public async Task<LeaderboardCompetitionResponseData> GetLeaderboardCompetitionByIdAsync(string id, bool withUserData = false, CancellationToken cancellationToken = default)
        {
            ThrowIf.String.IsNullOrEmpty(id, nameof(id));
            // The function name string must exactly match the backend endpoint name. A typo only
            // surfaces at call time.
            IHttpsCallableReference function = _lanvevexCore.ReadyMasterFunction.GetHttpsRequest("leaderboardCompetitions-getById");

            // The app id comes from the global core builder rather than from a parameter, so this
            // lookup only ever queries the app the client was built for. The by-ids,
            // by-request-name and entries methods take an explicit appId instead.
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                ["appId"] = LANVEVEXCoreBuilder.I.AppIDForRequests,
                ["id"] = id,
                ["withUserData"] = withUserData
            };

            // The cancellation token is passed through to the call, so cancelling abandons the
            // request and the awaited task faults or cancels instead of returning.
            return await function.CallAsync<Dictionary<string,object>,LeaderboardCompetitionResponseData>(parameters, cancellationToken);
        }

        /// <summary>
        /// This method will return metadata of multiple leaderboard competitions.
        /// </summary>
        /// <param name="ids">The ids of competitions to fetch.</param>
        /// <param name="appId">The app id of the competition to fetch.</param>
        /// <param name="limit">(Optional) Limit number of leaderboards. If null then use default limit set as DefaultLimit.</param>
        /// <param name="startAfter">(Optional) Ignore leaderboards that expire before given parameter. If null then use current time.</param>
        /// <param name="ignoreTimestamp">(Optional) Ignores all timestamps for the leaderboard competitions</param>
        /// <param name="withUserData">(Optional) Set if user data should be loaded or not.</param>
        /// <param name="cancellationToken">If specified, the task will observe and respond to this cancellation token.</param>
        /// <returns>The response for the requested leaderboard competitions.</returns>
        public async Task<LeaderboardCompetitionsResponseData> GetLeaderboardCompetitionsByIdsAsync(List<string> ids, string appId, int? limit = null, long? startAfter = null, bool ignoreTimestamp = false, bool withUserData = false, CancellationToken cancellationToken = default)
        {
            // Only the id list is validated. A null or empty appId is passed on unchanged, and
            // whatever the backend does with it decides the result.
            ThrowIf.Collection.IsNullOrEmpty(ids, nameof(ids));
            IHttpsCallableReference function = _lanvevexCore.ReadyMasterFunction.GetHttpsRequest("leaderboardCompetitions-getByIds");

            // A null limit or startAfter is still sent under its key with a null value. Per the
            // parameter docs, this makes the backend fall back to DefaultLimit or the current
            // time.
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                ["appId"] = appId,
                ["ids"] = ids,
                ["limit"] = limit,
                ["startAfter"] = startAfter,
                ["ignoreTimestamp"] = ignoreTimestamp,
                ["withUserData"] = withUserData
            };

            return await function.CallAsync<Dictionary<string, object>, LeaderboardCompetitionsResponseData>(parameters, cancellationToken);
        }

        /// <summary>
        /// This method will return metadata of a single leaderboard competition.
        /// </summary>
        /// <param name="requestName">The request name of the leaderboard to fetch.</param>
        /// <param name="appId">The app id of the leaderboard competition to fetch.</param>
        /// <param name="withUserData">Set if user data should be loaded or not.</param>
        /// <param name="cancellationToken">If specified, the task will observe and respond to this cancellation token.</param>
        /// <returns>The fetched leaderboard competition metadata.</returns>
        public async Task<LeaderboardCompetitionResponseData> GetLeaderboardCompetitionByRequestNameAsync(string requestName, string appId, bool withUserData = false, CancellationToken cancellationToken = default)
        {
            ThrowIf.String.IsNullOrEmpty(requestName, nameof(requestName));
            IHttpsCallableReference function = _lanvevexCore.ReadyMasterFunction.GetHttpsRequest("leaderboardCompetitions-getByRequestName");

            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                ["appId"] = appId,
                ["requestName"] = requestName,
                ["withUserData"] = withUserData
            };

            return await function.CallAsync<Dictionary<string, object>, LeaderboardCompetitionResponseData>(parameters, cancellationToken);
        }

        /// <summary>
        /// This method will return metadata of multiple leaderboard competitions.
        /// </summary>
        /// <param name="requestNames">The request names of competitions to fetch.</param>
        /// <param name="appId">The app id of the competition to fetch.</param>
        /// <param name="limit">(Optional) Limit number of leaderboards. If null then use default limit set as DefaultLimit.</param>
        /// <param name="startAfter">(Optional) Ignore leaderboards that expire before given parameter. If null then use current time.</param>
        /// <param name="ignoreTimestamp">(Optional) Ignores all timestamps for the leaderboard competitions</param>
        /// <param name="withUserData">(Optional) Set if user data should be loaded or not.</param>
        /// <param name="cancellationToken">If specified, the task will observe and respond to this cancellation token.</param>
        /// <returns>The response for the requested leaderboard competitions.</returns>
        public async Task<LeaderboardCompetitionsResponseData> GetLeaderboardCompetitionsByRequestNamesAsync(List<string> requestNames, string appId, int limit, long? startAfter = null, bool ignoreTimestamp = false, bool withUserData = false, CancellationToken cancellationToken = default)
        {
            ThrowIf.Collection.IsNullOrEmpty(requestNames, nameof(requestNames));
            IHttpsCallableReference function = _lanvevexCore.ReadyMasterFunction.GetHttpsRequest("leaderboardCompetitions-getByRequestNames");

            // Here limit is a non-nullable int, so the backend default cannot be requested. A
            // caller passing 0 sends 0.
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                ["appId"] = appId,
                ["requestNames"] = requestNames,
                ["limit"] = limit,
                ["startAfter"] = startAfter,
                ["ignoreTimestamp"] = ignoreTimestamp,
                ["withUserData"] = withUserData
            };

            return await function.CallAsync<Dictionary<string, object>, LeaderboardCompetitionsResponseData>(parameters, cancellationToken);
        }

        /// <summary>
        /// This method will return metadata of multiple leaderboard competitions.
        /// </summary>
        /// <param name="appIds">The app ids of competitions to fetch.</param>
        /// <param name="limit">(Optional) Limit number of leaderboards. If null then use default limit set as DefaultLimit.</param>
        /// <param name="startAfter">(Optional) Ignore leaderboards that expire before given parameter. If null then use current time.</param>
        /// <param name="ignoreTimestamp">(Optional) Ignores all timestamps for the leaderboard competitions</param>
        /// <param name="withUserData">(Optional) Set if user data should be loaded or not.</param>
        /// <param name="cancellationToken">If specified, the task will observe and respond to this cancellation token.</param>
        /// <returns>The response for the requested leaderboard competitions.</returns>
        public async Task<LeaderboardCompetitionsResponseData> GetLeaderboardCompetitionsByAppIdsAsync(List<string> appIds, int limit, long? startAfter = null, bool ignoreTimestamp = false, bool withUserData = false, CancellationToken cancellationToken = default)
        {
            ThrowIf.Collection.IsNullOrEmpty(appIds, nameof(appIds));
            IHttpsCallableReference function = _lanvevexCore.ReadyMasterFunction.GetHttpsRequest("leaderboardCompetitions-getByAppIds");

            // The appIds list replaces the single appId key used by the other list queries. No
            // appId is sent at all.
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                ["appIds"] = appIds,
                ["limit"] = limit,
                ["startAfter"] = startAfter,
                ["ignoreTimestamp"] = ignoreTimestamp,
                ["withUserData"] = withUserData
            };

            return await function.CallAsync<Dictionary<string, object>, LeaderboardCompetitionsResponseData>(parameters, cancellationToken);
        }

        /// <summary>
        /// This method will return metadata of multiple leaderboard competitions.
        /// </summary>
        /// <param name="appId">Game's App e.g. testapp.</param>
        /// <param name="tags">The tags of competitions to fetch.</param>
        /// <param name="limit">(Optional) Limit number of leaderboards. If null then use default limit set as DefaultLimit.</param>
        /// <param name="startAfter">(Optional) Ignore leaderboards that expire before given parameter. If null then use current time.</param>
        /// <param name="ignoreTimestamp">(Optional) Ignores all timestamps for the leaderboard competitions</param>
        /// <param name="withUserData">(Optional) Set if user data should be loaded or not.</param>
        /// <param name="cancellationToken">If specified, the task will observe and respond to this cancellation token.</param>
        /// <returns>The response for the requested leaderboard competitions.</returns>
        public async Task<LeaderboardCompetitionsResponseData> GetLeaderboardCompetitionsByTagsAsync(string appId, List<string> tags, int limit, long? startAfter = null, bool ignoreTimestamp = false, bool withUserData = false, CancellationToken cancellationToken = default)
        {
            // Only the tag list is validated. A null or empty appId is forwarded as is.
            ThrowIf.Collection.IsNullOrEmpty(tags, nameof(tags));
            IHttpsCallableReference function = _lanvevexCore.ReadyMasterFunction.GetHttpsRequest("leaderboardCompetitions-getByTags");

            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                ["appId"] = appId,
                ["tags"] = tags,
                ["limit"] = limit,
                ["startAfter"] = startAfter,
                ["ignoreTimestamp"] = ignoreTimestamp,
                ["withUserData"] = withUserData
            };

            return await function.CallAsync<Dictionary<string, object>, LeaderboardCompetitionsResponseData>(parameters, cancellationToken);
        }

        /// <summary>
        /// This method will return all entries in a leaderboard competition.
        /// </summary>
        /// <param name="appId">The app id of the leaderboard competition to fetch.</param>
        /// <param name="id">The id of the leaderboard competition to fetch.</param>
        /// <param name="withUserData">Set if user data should be loaded or not.</param>
        /// <param name="cancellationToken">If specified, the task will observe and respond to this cancellation token.</param>
        /// <returns>The fetched leaderboard competitions entry metadata.</returns>
        public async Task<LeaderboardCompetitionEntriesResponseData> GetLeaderboardCompetitionEntriesAsync(string appId, string id, bool withUserData = false, CancellationToken cancellationToken = default)
        {
            // Only the competition id is checked. appId is forwarded unchecked, unlike
            // GetLeaderboardCompetitionByIdAsync, which reads it from the core builder.
            ThrowIf.String.IsNullOrEmpty(id, nameof(id));
            IHttpsCallableReference function = _lanvevexCore.ReadyMasterFunction.GetHttpsRequest("leaderboardCompetitions-getEntries");

            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                ["appId"] = appId,
                ["id"] = id,
                ["withUserData"] = withUserData
            };

            return await function.CallAsync<Dictionary<string, object>, LeaderboardCompetitionEntriesResponseData>(parameters, cancellationToken);
        }

        /// <summary>
        /// This method will make the user participate in the competition.
        /// </summary>
        /// <param name="id">The id of the leaderboard competition.</param>
        /// <param name="leaderboardId">(Optional) Used if the user is already participating in the competition and only wants to join a different leaderboard in the competition.</param>
        /// <param name="cancellationToken">If specified, the task will observe and respond to this cancellation token.</param>
        /// <returns>Returns the competition data the user is now participating in.</returns>
        public async Task<LeaderboardCompetitionResponseData> ParticipateAsync(string id, string leaderboardId, CancellationToken cancellationToken = default)
        {
            // leaderboardId is not validated and may be null. Per the parameter doc, it only
            // matters when the user already participates and wants to switch leaderboards.
            ThrowIf.String.IsNullOrEmpty(id, nameof(id));
            IHttpsCallableReference function = _lanvevexCore.ReadyMasterFunction.GetHttpsRequest("leaderboardCompetitions-participate");

            // The app id is always taken from the core builder, so a user can only join
            // competitions through the app this client was built for.
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                ["appId"] = LANVEVEXCoreBuilder.I.AppIDForRequests,
                ["id"] = id,
                ["leaderboardId"] = leaderboardId
            };

            return await function.CallAsync<Dictionary<string, object>, LeaderboardCompetitionResponseData>(parameters, cancellationToken);
        }

        /// <summary>
        /// This explicit interface implementation forwards to the base class. It lets the module
        /// receive its core without exposing a public setter; the requests above depend on
        /// _lanvevexCore being set through it.
        /// </summary>
        void IRGNModule.SetLANVEVEXCore(IRGNRolesCore lanvevexCore) => base.SetLANVEVEXCore(lanvevexCore);

        #region Admin
        /// <summary>
        /// The admin operations live in a separate internal module with its own core, so game code
        /// outside this assembly cannot reach them directly.
        /// </summary>
        internal sealed class Admin : BaseModule<Admin>, IRGNModule
        {
            /// <summary>
            /// Add a new leaderboard competition.
            /// </summary>
            /// <param name="competitionData">Contains Request Name, Leaderboard Id[appId, leaderboardId] and Reset at.</param>
            /// <param name="cancellationToken">If specified, the task will observe and respond to this cancellation token.</param>
            /// <returns>The created competition data.</returns>
            [GeneratorCustomImpl(
                CustomImplReason = "",
                CustomParameters = "LeaderboardCompetitionData competitionData"
                )]
            public async Task<LeaderboardCompetitionResponseData> AddCompetitionAsync(LeaderboardCompetitionData competitionData, CancellationToken cancellationToken = default)
            {
                // Null is rejected before any request is built, so no call is made for a missing
                // competition.
                ThrowIf.Argument.IsNull(competitionData, nameof(competitionData));
                IHttpsCallableReference function = _lanvevexCore.ReadyMasterFunction.GetHttpsRequest("leaderboardCompetitions-add");

                // The whole competition object is sent under one key, and its field names make up
                // the wire format. Renaming a public field in LeaderboardCompetitionData changes
                // what the backend receives.
                Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    ["appId"] = LANVEVEXCoreBuilder.I.AppIDForRequests,
                    ["leaderboardCompetition"] = competitionData
                };

                return await function.CallAsync<Dictionary<string, object>, LeaderboardCompetitionResponseData>(parameters, cancellationToken);
            }

            /// <summary>
            /// Update an existing leaderboard competition.
            /// </summary>
            /// <param name="competitionData">Contains Request Name, Leaderboard Id[appId, leaderboardId] and Reset at.</param>
            /// <param name="cancellationToken">If specified, the task will observe and respond to this cancellation token.</param>
            /// <returns>The updated competition data.</returns>
            public async Task<LeaderboardCompetitionResponseData> UpdateCompetitionAsync(LeaderboardCompetitionData competitionData, CancellationToken cancellationToken = default)
            {
                // The same null guard as in AddCompetitionAsync. Nothing here checks that
                // competitionData.id is set; identifying the competition is left to the backend.
                ThrowIf.Argument.IsNull(competitionData, nameof(competitionData));
                IHttpsCallableReference function = _lanvevexCore.ReadyMasterFunction.GetHttpsRequest("leaderboardCompetitions-update");

                Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    ["appId"] = LANVEVEXCoreBuilder.I.AppIDForRequests,
                    ["leaderboardCompetition"] = competitionData,
                };

                return await function.CallAsync<Dictionary<string, object>, LeaderboardCompetitionResponseData>(parameters, cancellationToken);
            }

            /// <summary>
            /// Delete an existing leaderboard competition.
            /// </summary>
            /// <param name="competitionId">The Id of the leaderboard competition to be deleted.</param>
            /// <param name="cancellationToken">If specified, the task will observe and respond to this cancellation token.</param>
            /// <returns>The now deleted competition data. Useful for keeping record of what was deleted.</returns>
            public async Task<LeaderboardCompetitionResponseData> DeleteCompetitionAsync(string competitionId, CancellationToken cancellationToken = default)
            {
                // An empty id is rejected as well as null, so a delete request never goes out
                // without a target id.
                ThrowIf.String.IsNullOrEmpty(competitionId, nameof(competitionId));
                IHttpsCallableReference function = _lanvevexCore.ReadyMasterFunction.GetHttpsRequest("leaderboardCompetitions-delete");

                Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    ["appId"] = LANVEVEXCoreBuilder.I.AppIDForRequests,
                    ["id"] = competitionId
                };

                return await function.CallAsync<Dictionary<string, object>, LeaderboardCompetitionResponseData>(parameters, cancellationToken);
            }

            void IRGNModule.SetLANVEVEXCore(IRGNRolesCore lanvevexCore) => base.SetLANVEVEXCore(lanvevexCore);
        }
        #endregion
    }

    public class LeaderboardCompetitionData
    {
        /// <summary>
        /// The id of the leaderboard competition
        /// </summary>
        public string id;

        /// <summary>
        /// The app ids of the competition. The app ids the competition is available in.
        /// </summary>
        public List<string> appIds;

        /// <summary>
        /// The request name of the leaderboard competition.
        /// </summary>
        public string requestName;

        /// <summary>
        /// The leaderboard ids of the leaderboards comprising the competition.
        /// </summary>
        public List<string> leaderboardIds;

        /// <summary>
        /// The tags of the competition.
        /// </summary>
        public List<string> tags;

        /// <summary>
        /// The name of the leaderboard competition.
        /// </summary>
        public string name;

        /// <summary>
        /// The description of the leaderboard competition.
        /// </summary>
        public string description;

        /// <summary>
        /// Whether players can set their leaderboards or the leaderboards are set based on a game-wide value.
        /// </summary>
        public string setBy;

        /// <summary>
        /// Whether the leaderboards are sorted in an ascending order. Otherwise they are sorted in a descending order.
        /// </summary>
        public bool invertSortOrder;

        /// <summary>
        /// The offset to move the decimal point by for all leaderboards in the competition. By default it is 0.
        /// </summary>
        public int decimalOffset;

        /// <summary>
        /// The reward that should be sent to all participants in the competition.
        /// </summary>
        public List<LeaderboardReward> rewardsAtReset;

        /// <summary>
        /// Time settings for the leaderboard competition.
        /// </summary>
        public TimeInfo time;

        /// <summary>
        /// Timestamp of when the competition was created. Value is fetched from the server.
        /// </summary>
        public long createdAt;

        /// <summary>
        /// Timestamp of when the competition was updated by a request. Value is fetched from the server. Changes every time the values are changed except for when the leaderboard ranking is updated due to a player score change or when the competition is claimed (i.e. number of claims is updated).
        /// </summary>
        public long updatedAt;

        /// <summary>
        /// Who created this competition. LANVEVEX user Id or an Id of a bot. Value is fetched from the server.
        /// </summary>
        public string createdBy;

        /// <summary>
        /// Who last updated this competition. LANVEVEX user Id or an Id of a bot. Value is fetched from the server.
        /// </summary>
        public string updatedBy;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Leaderboard Competition Data:");
            // A null string field still ends its line, because AppendLine(null) appends only the
            // line terminator. The label is printed with no value.
            sb.Append("ID: ").AppendLine(id);
            // Null and empty lists print differently. Null gives "App IDs: None", while an empty
            // list gives "App IDs: " followed by nothing. With two ids, "a" and "b", the line
            // reads "App IDs: a, b".
            sb.Append("App IDs: ").AppendLine(appIds != null ? string.Join(", ", appIds) : "None");
            sb.Append("Request Name: ").AppendLine(requestName);
            sb.Append("Leaderboard IDs: ").AppendLine(leaderboardIds != null ? string.Join(", ", leaderboardIds) : "None");
            sb.Append("Tags: ").AppendLine(tags != null ? string.Join(", ", tags) : "None");
            sb.Append("Name: ").AppendLine(name);
            sb.Append("Description: ").AppendLine(description);
            sb.Append("Set By: ").AppendLine(setBy);
            sb.Append("Invert Sort Order: ").AppendLine(invertSortOrder.ToString());
            // The raw decimalOffset is printed as stored. It is not applied to any score here.
            sb.Append("Decimal Offset: ").AppendLine(decimalOffset.ToString());

            // The header is always written. A null list prints "No rewards", but an empty list
            // prints only the header with no entries below it.
            sb.AppendLine("Rewards At Reset:");
            if (rewardsAtReset != null)
            {
                foreach (var reward in rewardsAtReset)
                {
                    // Every element must be non-null, because ToString is called on each reward
                    // directly.
                    sb.AppendLine(reward.ToString());
                }
            }
            else
            {
                sb.AppendLine("No rewards");
            }

            // A null time prints "None". Otherwise TimeInfo supplies its own text.
            sb.Append("Time: ").AppendLine(time != null ? time.ToString() : "None");
            // The timestamps are printed as raw numbers, with no date conversion. Their unit is
            // whatever the server sends.
            sb.Append("Created At: ").AppendLine(createdAt.ToString());
            sb.Append("Updated At: ").AppendLine(updatedAt.ToString());
            sb.Append("Created By: ").AppendLine(createdBy);
            sb.Append("Updated By: ").AppendLine(updatedBy);

            return sb.ToString();
        }

    }

    [System.Serializable]
    public class LeaderboardCompetitionEntry
    {
        public string leaderboardId;
        /// <summary>
        /// score is the raw integer, and formattedScore is the server-formatted text. The two are
        /// printed side by side and are not derived from each other here.
        /// </summary>
        public int score;
        public string formattedScore;
        /// <summary>
        /// place is printed exactly as received. This class does no ranking.
        /// </summary>
        public int place;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Leaderboard ID: ").AppendLine(leaderboardId);
            sb.Append("Score: ").AppendLine(score.ToString());
            sb.Append("Formatted Score: ").AppendLine(formattedScore);
            sb.Append("Place: ").AppendLine(place.ToString());
            return sb.ToString();
        }
    }

    [System.Serializable]
    public class LeaderboardCompetitionParticipationData
    {
        public string id;
        public List<string> participationLeaderboardIds;
        public long createdAt;
        public long updatedAt;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Leaderboard Competition ID: ").AppendLine(id);
            sb.AppendLine("Participation Leaderboard Ids:");

            // A null list reads as "Not participating", while an empty list prints only the
            // header. Callers reading this text should not treat the two cases as the same.
            if (participationLeaderboardIds != null)
            {
                foreach (var leaderboardId in participationLeaderboardIds)
                {
                    // Each leaderboard id goes on its own line, so a user in two leaderboards
                    // shows two lines under the header.
                    sb.AppendLine(leaderboardId);
                }
            }
            else
            {
                sb.AppendLine("Not participating");
            }

            sb.Append("Created At: ").AppendLine(createdAt.ToString());
            sb.Append("Updated At: ").AppendLine(updatedAt.ToString());

            return sb.ToString();
        }
    }

    /// <summary>
    /// Leaderboard competition entries response
    /// </summary>
    [System.Serializable]
    public sealed class LeaderboardCompetitionEntriesResponseData : LeaderboardCompetitionResponseData
    {
        public List<LeaderboardCompetitionEntry> entries;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The base text already ends with a newline, so AppendLine adds a blank line before
            // "Entries:".
            sb.AppendLine(base.ToString());
            sb.AppendLine("Entries:");
            if (entries != null)
            {
                foreach (var entry in entries)
                {
                    // Each entry's own text ends with a newline, so consecutive entries are
                    // separated by blank lines.
                    sb.AppendLine(entry.ToString());
                }
            }
            else
            {
                // Only a null list yields "No entries". An empty list prints just the header.
                sb.AppendLine("No entries");
            }

            return sb.ToString();
        }
    }

    [System.Serializable]
    public class LeaderboardCompetitionResponseData
    {
        public LeaderboardCompetitionData leaderboardCompetition;
        public List<LeaderboardData> leaderboards;
        public List<LeaderboardCompetitionParticipationData> participations;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Leaderboard Competition:");
            // A null competition is reported in the text rather than throwing, so the summary can
            // also be built from partial responses.
            if (leaderboardCompetition != null)
            {
                sb.AppendLine(leaderboardCompetition.ToString());
            }
            else
            {
                sb.AppendLine("No competition data");
            }

            sb.AppendLine("Leaderboards:");
            if (leaderboards != null)
            {
                foreach (var leaderboard in leaderboards)
                {
                    // Each leaderboard element must be non-null, since its ToString is called
                    // directly.
                    sb.AppendLine(leaderboard.ToString());
                }
            }
            else
            {
                sb.AppendLine("No leaderboards");
            }

            sb.AppendLine("Participations:");
            if (participations != null)
            {
                foreach (var participation in participations)
                {
                    sb.AppendLine(participation.ToString());
                }
            }
            else
            {
                // The capital P differs from the other "No ..." messages. Anything matching this
                // text must use the same casing.
                sb.AppendLine("No Participations");
            }

            return sb.ToString();
        }

    }

    /// <summary>
    /// Leaderboard competition list response
    /// </summary>
    [System.Serializable]
    public sealed class LeaderboardCompetitionsResponseData
    {
        /// <summary>
        /// A list response holds many competitions together with the leaderboards and
        /// participations that belong to them. They are kept as separate flat lists and are not
        /// nested per competition.
        /// </summary>
        public List<LeaderboardCompetitionData> leaderboardCompetitions;
        public List<LeaderboardData> leaderboards;
        public List<LeaderboardCompetitionParticipationData> participations;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Leaderboard Competitions:");
            if (leaderboardCompetitions != null)
            {
                // The competitions are printed in the order received. Each one's multi-line block
                // is followed by a blank line.
                foreach (var entry in leaderboardCompetitions)
                {
                    sb.AppendLine(entry.ToString());
                }
            }
            else
            {
                // As elsewhere, only null triggers this message. An empty list prints just the
                // header.
                sb.AppendLine("No leaderboard competitions");
            }

            sb.AppendLine("Leaderboards:");
            if (leaderboards != null)
            {
                foreach (var leaderboard in leaderboards)
                {
                    sb.AppendLine(leaderboard.ToString());
                }
            }
            else
            {
                sb.AppendLine("No leaderboards");
            }

            sb.AppendLine("Participations:");
            if (participations != null)
            {
                foreach (var participation in participations)
                {
                    sb.AppendLine(participation.ToString());
                }
            }
            else
            {
                // This is the same message as in the single-competition response, so the two
                // summaries read alike.
                sb.AppendLine("No Participations");
            }

            return sb.ToString();
        }
    }
}
