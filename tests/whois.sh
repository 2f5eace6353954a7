#!/usr/bin/env bash
# Builds the bot, runs whois through the stand-in and checks the replies it printed.
cd "$(dirname "$0")/.." && dotnet build src -o out -v q && (cd stubs && npm ci -s) || exit 1
DISCORD_API=http://127.0.0.1:5001/api/v10/ ROBLOX_API=http://127.0.0.1:5001 DISCORD_TOKEN=x dotnet out/Bot.dll > out/bot.log &
timeout 60 node stubs/standin.js 5001 '!whois BUILDERMAN' '!whois' '!whois nobody' '!whois shedletsky' > out/replies.txt
kill $!
p=0 f=0 u='(https://www.roblox.com/users/156/profile)'
for want in "[builderman]$u" "[Builder Man]$u" "[156]$u" 'Builds things.' 'Creation: 03/08/2006\nBanned: False' \
  'Status: Website\nLast Online: 03:04:05' 'bust-thumbnail/image?userId=156&' 'too few parameters' '(404) Not Found' '"Description","value":"None"'; do
  if grep -qF -- "$want" out/replies.txt; then p=$((p+1)); else f=$((f+1)); echo "failed: $want"; fi
done
echo "$p passed, $f failed"; [ $f = 0 ]
