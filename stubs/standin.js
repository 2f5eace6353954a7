// Stand-in for Discord (REST API and gateway) and the Roblox web API on one port: sends each
// message argument to the bot, prints each message the bot sends, ends once all have a reply.
const http = require('http');
const { WebSocketServer } = require('ws');
const [port, ...messages] = process.argv.slice(2);
const users = [
  [156, 'builderman', 'Builder Man', 'Builds things.', '2006-03-08T00:00:00Z', false, 'Website', '2024-01-02T03:04:05Z'],
  [261, 'Shedletsky', 'Shed', '', '2006-04-01T10:20:30Z', true, 'Offline', '2023-05-06T07:08:09Z'],
];
const routes = {};
for (const [id, Username, displayName, description, created, isBanned, LastLocation, LastOnline] of users) {
  routes['/users/get-by-username?username=' + Username.toLowerCase()] = { Id: id, Username };
  routes[`/v1/users/${id}`] = { id, displayName, description, created, isBanned };
  routes[`/users/${id}/onlinestatus/`] = { LastLocation, LastOnline };
}
const bot = { id: '1', username: 'bot' };
let replies = 0;
const server = http.createServer((req, res) => {
  let body = '';
  req.on('data', chunk => body += chunk).on('end', () => {
    let answer = routes[req.url.toLowerCase()];
    if (req.url.endsWith('/gateway/bot')) answer = { url: `ws://127.0.0.1:${port}`, session_start_limit: {} };
    if (req.method === 'POST') {
      const { content, embeds } = JSON.parse(body);
      console.log(JSON.stringify({ content, embeds }));
      answer = { id: String(++replies), channel_id: '5', author: bot, content: content || '' };
      if (replies === messages.length) setTimeout(() => process.exit(), 100);
    }
    res.writeHead(answer ? 200 : 404, { 'Content-Type': 'application/json' }).end(JSON.stringify(answer || {}));
  });
});
new WebSocketServer({ server }).on('connection', ws => {
  const send = (op, t, d) => ws.send(JSON.stringify({ op, t, s: 1, d }));
  send(10, null, { heartbeat_interval: 45000 });
  ws.on('message', data => {
    const { op } = JSON.parse(data);
    if (op === 1) send(11);
    if (op !== 2) return;
    send(0, 'READY', { user: bot, guilds: [], private_channels: [], session_id: 's' });
    messages.forEach((content, i) => send(0, 'MESSAGE_CREATE', { id: String(10 + i), channel_id: '5', author: { id: '2' }, content }));
  });
});
server.listen(port, '127.0.0.1');
