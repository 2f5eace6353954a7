/*
 * Runs a Discord bot that loads the command modules of the entry assembly, sends each message
 * starting with '!' to them, and replies with the error reason when a command fails.
 */
using Discord;
using Discord.Commands;
using Discord.Net.Rest;
using Discord.WebSocket;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace RoCord
{
    public class Program
    {
        public static async Task Main()
        {
            // MessageContent is requested so command text can be read from messages.
            var client = new DiscordSocketClient(new DiscordSocketConfig
            {
                GatewayIntents = GatewayIntents.AllUnprivileged | GatewayIntents.MessageContent,
                RestClientProvider = url => DefaultRestClientProvider.Instance(Config.DiscordApi ?? url)
            });
            var commands = new CommandService();
            await commands.AddModulesAsync(Assembly.GetEntryAssembly(), null);
            client.Log += log => { Console.WriteLine(log); return Task.CompletedTask; };
            client.MessageReceived += async message =>
            {
                int argPos = 0;
                // HasCharPrefix moves argPos past the '!', so command parsing starts after it;
                // messages that are not user messages are ignored.
                if (!(message is SocketUserMessage userMessage) || !userMessage.HasCharPrefix('!', ref argPos)) return;
                var result = await commands.ExecuteAsync(new SocketCommandContext(client, userMessage), argPos, null);
                if (!result.IsSuccess) await userMessage.Channel.SendMessageAsync(result.ErrorReason);
            };
            await client.LoginAsync(TokenType.Bot, Config.Token);
            await client.StartAsync();
            // A delay of -1 never ends, which keeps the process running.
            await Task.Delay(-1);
        }
    }
}
