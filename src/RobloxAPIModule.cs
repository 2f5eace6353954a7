/*
 * Looks up a Roblox user by name for a Discord "whois" command and replies with an embed of their
 * profile. WhoIs makes three chained JSON requests through JsonObject: the username lookup yields
 * an Id, which keys both the user-details and online-status requests, so each depends on the one
 * before. JsonObject performs a blocking GET, optionally redirected to a configured base address,
 * and returns the raw body that WhoIs parses dynamically.
 */
using Discord;
using Discord.Commands;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace RoCord.Modules
{
    public class RobloxAPIModule : ModuleBase<SocketCommandContext>
    {
        private EmbedBuilder embed = new EmbedBuilder();
        public string JsonObject(string uri)
        {
            if (Config.RobloxApi != null) uri = Config.RobloxApi + new Uri(uri).PathAndQuery;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            // GetResponse blocks the calling task and throws WebException for error statuses,
            // which then propagates out of WhoIs.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        [Command("whois")]
        public async Task WhoIs(string username)
        {
            dynamic ByUsername = JsonConvert.DeserializeObject(JsonObject("https://api.roblox.com/users/get-by-username?username=" + username));
            dynamic ByID = JsonConvert.DeserializeObject(JsonObject("https://users.roblox.com/v1/users/" + ByUsername.Id));
            dynamic ByStatus = JsonConvert.DeserializeObject(JsonObject(string.Format("https://api.roblox.com/users/{0}/onlinestatus/", ByID.id)));
            string User = string.Format("https://www.roblox.com/users/{0}/profile", ByID.id);
            string Creation = ByID.created;
            string LastOnline = ByStatus.LastOnline;

            embed.AddField("Username", string.Format("[{0}]({1})", ByUsername.Username, User), true);
            embed.AddField("Display Name", string.Format("[{0}]({1})", ByID.displayName, User), true);
            embed.AddField("ID", string.Format("[{0}]({1})", ByID.id, User), true);
            embed.AddField("Description", string.IsNullOrWhiteSpace((string)ByID.description) ? "None" : ByID.description);
            // Remove(10) keeps the first ten characters, so an ISO timestamp like
            // "2015-03-12T18:20:00Z" shows as "2015-03-12".
            embed.AddField("Details", string.Format("Creation: {0}\nBanned: {1}", Creation.Remove(10), ByID.isBanned), false);
            // Substring(11, 8) picks the clock time, so "2021-05-01T13:45:10.12" yields
            // "13:45:10"; a string shorter than 19 characters throws.
            embed.AddField("Status", string.Format("Status: {0}\nLast Online: {1}", ByStatus.LastLocation, LastOnline.Substring(11, 8)), false)
                .WithAuthor("RoCord", Config.Icon)
                .WithThumbnailUrl(String.Format("https://www.roblox.com/bust-thumbnail/image?userId={0}&width=250&height=250&format=png", ByID.id))
                .WithFooter("RoCord", Config.Icon)
                .WithImageUrl(Config.Logo)
                .WithColor(new Color(75, 112, 254))
                .WithCurrentTimestamp();
            await ReplyAsync(null, false, embed.Build());
        }
    }
}
