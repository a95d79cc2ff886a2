// Stand-in for the game's server (the real one is not here): a plain socket.io relay kept in
// memory. It hands out user ids and the guest count, pairs players into rooms by player count
// and entry fee (Ludo and Snake & Ladder apart), makes private rooms by code, and relays turns,
// moves and chat to the others in a room. Settings: GAME_SERVER_PORT (3000), SERVER_VERSION
// (1.0) and BLOCKED_USERS (comma-separated user ids answered as blocked). It listens on the
// loopback address only.
const http = require('http');
const { Server } = require('socket.io');

const port = Number(process.env.GAME_SERVER_PORT || 3000);
const version = process.env.SERVER_VERSION || '1.0';
const blocked = (process.env.BLOCKED_USERS || '').split(',').map((id) => id.trim());
const users = new Map();
const rooms = new Map();
let nextUserId = 1;

// The client sends each payload as JSON text.
const parse = (data) => (typeof data === 'string' ? JSON.parse(data) : data);

function userFor(socket, id) {
  const key = String(id || socket.data.userId || '');
  if (!users.has(key)) users.set(key, { id: key, name: 'Player ' + key, country: '', image: '1', coin: '0', is_blocked: '0' });
  return users.get(key);
}

function newRoomId() {
  let id;
  do id = String(100000 + Math.floor(Math.random() * 900000));
  while (rooms.has(id));
  return id;
}

function roomOf(socket) {
  return [...rooms.values()].find((room) => room.members.some((m) => m.socket === socket));
}

function enter(socket, room, userId) {
  const user = userFor(socket, userId);
  room.members.push({ socket, user });
  socket.join(room.id);
  console.log(`user ${user.id} in room ${room.id} (${room.members.length}/${room.required})`);
  if (room.members.length === room.required) {
    room.open = false;
    io.to(room.id).emit('joinedRoom', {
      roomID: room.id,
      status: 'joined',
      user: room.members.map((m) => ({
        id: m.user.id, user_id: m.user.id, room_id: room.id, name: m.user.name, email: m.user.email || '',
        country: m.user.country, image: m.user.image, fbid: m.user.fbid || '', is_quest: m.user.is_quest || '1',
      })),
    });
  }
}

function leave(socket, event) {
  const room = roomOf(socket);
  if (!room) return;
  const member = room.members.find((m) => m.socket === socket);
  room.members = room.members.filter((m) => m !== member);
  socket.leave(room.id);
  socket.to(room.id).emit(event, { user_id: member.user.id, room_id: room.id });
  if (room.members.length === 0) rooms.delete(room.id);
}

const httpServer = http.createServer();
const io = new Server(httpServer);

io.on('connection', (socket) => {
  socket.emit('connected', { version, guests: String(users.size) });

  socket.on('connectSocketWithUser', (data) => { socket.data.userId = parse(data).user_id; });

  socket.on('updateUser', (data) => {
    const d = parse(data);
    const known = socket.data.userId && users.get(String(socket.data.userId));
    const user = known || { id: String(nextUserId++) };
    Object.assign(user, { name: d.name, email: d.email, country: d.country, image: d.image, fbid: d.fbid, coin: d.coin, is_quest: d.is_quest });
    user.is_blocked = blocked.includes(user.id) ? '1' : '0';
    users.set(user.id, user);
    socket.data.userId = user.id;
    console.log(`user ${user.id} registered as ${user.name}`);
    socket.emit('userUpdated', { user_id: user.id, name: user.name, coin: user.coin, is_blocked: user.is_blocked });
  });

  // A change of name, country or coins applies to the user of this socket, once registered, and
  // is logged as "user <id> <field> <value>".
  for (const [event, field] of [['updateUserNameOnServers', 'name'], ['updateCountryOnServers', 'country'], ['addCoins', 'coin']]) {
    socket.on(event, (data) => {
      const user = users.get(String(socket.data.userId));
      if (!user) return;
      user[field] = parse(data)[field];
      console.log(`user ${user.id} ${field} ${user[field]}`);
    });
  }

  const joinRandom = (game) => (data) => {
    const d = parse(data);
    const required = Number(d.required_player);
    let room = [...rooms.values()].find((r) => r.open && !r.private && r.game === game && r.required === required && r.coin === d.coin);
    if (!room) {
      room = { id: newRoomId(), game, required, coin: d.coin, open: true, private: false, members: [] };
      rooms.set(room.id, room);
    }
    enter(socket, room, d.uID);
  };
  socket.on('requestForJoinRoom', joinRandom('ludo'));
  socket.on('sL_RequestForJoinRoom', joinRandom('sl'));

  const createPrivate = (game) => (data) => {
    const d = parse(data);
    const room = { id: newRoomId(), game, required: Number(d.required_player), open: true, private: true, members: [] };
    rooms.set(room.id, room);
    socket.emit('privateRoomCreated', { room_id: room.id });
    enter(socket, room, d.uID);
  };
  socket.on('requestForCreatingPrivateRoom', createPrivate('ludo'));
  socket.on('sL_RequestForCreatingPrivateRoom', createPrivate('sl'));

  const joinPrivate = (game) => (data) => {
    const d = parse(data);
    const room = rooms.get(String(d.room_id));
    if (!room || !room.open || room.game !== game) {
      console.log(`no open room ${d.room_id} to join`);
      return;
    }
    enter(socket, room, d.uID);
  };
  socket.on('requestForJoiningPrivateRoom', joinPrivate('ludo'));
  socket.on('sL_RequestForJoiningPrivateRoom', joinPrivate('sl'));

  socket.on('leaveRoom', () => leave(socket, 'playerLeft'));
  socket.on('disconnect', () => leave(socket, 'playerDropped'));

  for (const event of ['transferCurrentTurnData', 'transferPieceMoveData', 'transferChatData']) {
    socket.on(event, (data) => {
      const room = roomOf(socket);
      if (room) socket.to(room.id).emit(event, parse(data));
    });
  }
});

httpServer.listen(port, '127.0.0.1', () => console.log(`game server stand-in on 127.0.0.1:${port}, version ${version}`));
