/*
 * Holds process-wide settings: the token and API addresses are read from environment variables
 * once, on first use of the class, and stay null when unset.
 */
using System;

namespace RoCord
{
    public static class Config
    {
        public static string Token = Environment.GetEnvironmentVariable("DISCORD_TOKEN");
        /// <summary>
        /// When null, Program falls back to the library's own REST address.
        /// </summary>
        public static string DiscordApi = Environment.GetEnvironmentVariable("DISCORD_API");
        public static string RobloxApi = Environment.GetEnvironmentVariable("ROBLOX_API");
        public static string Icon = "https://www.roblox.com/favicon.ico";
        public static string Logo = "https://images.rbxcdn.com/logo.png";
    }
}
