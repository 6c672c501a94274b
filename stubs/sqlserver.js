// Stand-in for SQL Server, for running and testing the API on one machine: it speaks enough TDS for
// Microsoft.Data.SqlClient (no encryption, any login) on 127.0.0.1:SQL_PORT (1433) and hands the SQL to an
// in-memory SQLite database. Usage: node sqlserver.js schema.sql [data.sql ...]; batches are split by GO lines.
// CREATE PROCEDURE name ... AS <one SELECT> is kept and its body run with the call's parameters.
const net = require('net');
const fs = require('fs');
const Database = require('better-sqlite3');

const db = new Database(':memory:');
const procedures = {};
const COLLATION = Buffer.from([0x09, 0x04, 0xd0, 0x00, 0x34]);
const DAY = 86400000, DAYS_1900 = 25567, DAYS_0001 = 719162; // days from 1900-01-01 and 0001-01-01 to 1970-01-01

// Only the T-SQL that SQLite lacks and the project's SQL uses.
function translate(sql) {
  return sql
    .replace(/^\s*SELECT\s+TOP\s*\(\s*(@?\w+)\s*\)([\s\S]*?);?\s*$/i, 'SELECT$2 LIMIT $1')
    .replace(/DATEDIFF\(\s*MINUTE\s*,\s*([^,]+?)\s*,\s*([^)]+?)\s*\)/gi,
      "(CAST(strftime('%s', $2) AS INTEGER) / 60 - CAST(strftime('%s', $1) AS INTEGER) / 60)");
}

function runBatch(sql) {
  const proc = /^\s*CREATE\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?[\s\S]*?\bAS\b([\s\S]*)$/i.exec(sql);
  if (proc) procedures[proc[1].toLowerCase()] = proc[2];
  else db.exec(translate(sql));
}

const formatDate = ms => new Date(ms).toISOString().slice(0, 19).replace('T', ' ');
const parseDate = s => Date.parse(String(s).replace(' ', 'T') + (String(s).length > 10 ? 'Z' : 'T00:00:00Z'));

// Reads one parameter value (TYPE_INFO then value) at b[o.at].
function readValue(b, o) {
  const type = b[o.at++];
  if (type === 0xe7) { // NVARCHAR
    const max = b.readUInt16LE(o.at); o.at += 7;
    if (max !== 0xffff) {
      const len = b.readUInt16LE(o.at); o.at += 2;
      if (len === 0xffff) return null;
      return b.toString('utf16le', o.at, (o.at += len));
    }
    if (b.readBigUInt64LE(o.at) === 0xffffffffffffffffn) { o.at += 8; return null; }
    const parts = [];
    for (o.at += 8; ;) { // PLP chunks, ended by an empty one
      const len = b.readUInt32LE(o.at); o.at += 4;
      if (!len) return Buffer.concat(parts).toString('utf16le');
      parts.push(b.subarray(o.at, (o.at += len)));
    }
  }
  const scale = type === 0x2a ? b[o.at++] : 0;
  if (type !== 0x2a && type !== 0x28) o.at++; // the maximum length of INTN, BITN, DATETIMEN
  const len = b[o.at++], v = b.subarray(o.at, (o.at += len));
  if (!len) return null;
  switch (type) {
    case 0x26: return len === 8 ? Number(v.readBigInt64LE()) : v.readIntLE(0, len);
    case 0x68: return v[0];
    case 0x6f: return formatDate((v.readInt32LE(0) - DAYS_1900) * DAY + Math.round(v.readUInt32LE(4) / 0.3));
    case 0x28: return formatDate((v.readUIntLE(0, 3) - DAYS_0001) * DAY).slice(0, 10);
    case 0x2a: return formatDate((v.readUIntLE(len - 3, 3) - DAYS_0001) * DAY + v.readUIntLE(0, len - 3) / 10 ** (scale - 3));
  }
  throw new Error(`parameter type 0x${type.toString(16)} is not supported`);
}

const bVarchar = s => Buffer.concat([Buffer.from([s.length]), Buffer.from(s, 'utf16le')]);
const withLength = (data, n = data.length) => { const h = Buffer.alloc(2); h.writeUInt16LE(n); return Buffer.concat([h, data]); };
const usVarchar = s => withLength(Buffer.from(s, 'utf16le'), s.length);
const token = (type, body) => { const h = Buffer.alloc(3); h[0] = type; h.writeUInt16LE(body.length, 1); return Buffer.concat([h, body]); };
function done(type, status, count) {
  const b = Buffer.alloc(13); b[0] = type; b.writeUInt16LE(status, 1); b.writeUInt16LE(0xc1, 3); b.writeBigUInt64LE(BigInt(count || 0), 5);
  return b;
}

// Column types come from the declared types; expressions whose values are all integers are INT, the rest NVARCHAR.
function columnType(declared, values) {
  const t = (declared || '').toUpperCase();
  if (t === 'BIGINT') return { info: [0x26, 8], write: v => { const b = Buffer.alloc(9); b[0] = 8; b.writeBigInt64LE(BigInt(v), 1); return b; } };
  if (t === 'INT' || t === 'INTEGER' || (!t && values.length && values.every(Number.isInteger)))
    return { info: [0x26, 4], write: v => { const b = Buffer.alloc(5); b[0] = 4; b.writeInt32LE(v, 1); return b; } };
  if (t === 'BIT') return { info: [0x68, 1], write: v => Buffer.from([1, v ? 1 : 0]) };
  if (t === 'DATETIME') return { info: [0x6f, 8], write: v => {
    const ms = parseDate(v), b = Buffer.alloc(9); b[0] = 8;
    b.writeInt32LE(Math.floor(ms / DAY) + DAYS_1900, 1); b.writeUInt32LE(Math.round((((ms % DAY) + DAY) % DAY) * 0.3), 5);
    return b;
  } };
  if (t === 'DATE') return { info: [0x28], write: v => { const b = Buffer.alloc(4); b[0] = 3; b.writeUIntLE(Math.floor(parseDate(v) / DAY) + DAYS_0001, 1, 3); return b; } };
  return { info: [0xe7, 0x40, 0x1f, ...COLLATION], write: v => withLength(Buffer.from(String(v), 'utf16le')) };
}

// Runs one statement and answers with its rows (COLMETADATA, ROW...) and a DONE token of the given type.
function execute(sql, params, doneType) {
  const stmt = db.prepare(translate(sql));
  if (!stmt.reader) return [done(doneType, 0x10, stmt.run(params).changes)];
  const rows = stmt.raw(true).all(params);
  const types = stmt.columns().map((c, i) => columnType(c.type, rows.map(r => r[i]).filter(v => v !== null)));
  const meta = Buffer.alloc(3); meta[0] = 0x81; meta.writeUInt16LE(types.length, 1);
  const out = [meta];
  stmt.columns().forEach((c, i) => out.push(Buffer.from([0, 0, 0, 0, 1, 0, ...types[i].info]), bVarchar(c.name)));
  for (const row of rows) {
    out.push(Buffer.from([0xd1]));
    row.forEach((v, i) => out.push(v === null ? (types[i].info[0] === 0xe7 ? Buffer.from([0xff, 0xff]) : Buffer.from([0])) : types[i].write(v)));
  }
  return [...out, done(doneType, 0x10, rows.length)];
}

function rpc(b) {
  const o = { at: b.readUInt32LE(0) }; // skip ALL_HEADERS
  const nameLength = b.readUInt16LE(o.at); o.at += 2;
  let name = null;
  if (nameLength === 0xffff) {
    if (b.readUInt16LE(o.at) !== 10) throw new Error('only sp_executesql is supported among the system procedures');
    o.at += 2;
  } else name = b.toString('utf16le', o.at, (o.at += nameLength * 2));
  const params = {}, unnamed = [];
  for (o.at += 2; o.at < b.length;) {
    const paramName = b.toString('utf16le', o.at + 1, (o.at += 1 + b[o.at] * 2));
    o.at++; // status flags
    const value = readValue(b, o);
    if (paramName) params[paramName.replace(/^@/, '')] = value; else unnamed.push(value);
  }
  let sql = unnamed[0];
  if (name !== null) {
    sql = procedures[name.replace(/.*\.|\[|\]/g, '').toLowerCase()];
    if (sql === undefined) throw new Error(`Could not find stored procedure '${name}'.`);
  }
  return [...execute(sql, params, 0xff), Buffer.from([0x79, 0, 0, 0, 0]), done(0xfe, 0, 0)];
}

function answer(type, b) {
  switch (type) {
    case 0x12: // PRELOGIN: VERSION, ENCRYPTION = not supported, INSTOPT = 0
      return [Buffer.from([0, 0, 16, 0, 6, 1, 0, 22, 0, 1, 2, 0, 23, 0, 1, 0xff, 16, 0, 0, 0, 0, 0, 2, 0])];
    case 0x10: // LOGIN7: any login is accepted
      return [token(0xe3, Buffer.concat([Buffer.from([1]), bVarchar('BMS'), bVarchar('master')])),
        token(0xe3, Buffer.concat([Buffer.from([7, 5]), COLLATION, Buffer.from([0])])),
        token(0xe3, Buffer.concat([Buffer.from([4]), bVarchar('4096'), bVarchar('4096')])),
        token(0xad, Buffer.concat([Buffer.from([1, 0x74, 0, 0, 4]), bVarchar('SQL Server stand-in'), Buffer.from([16, 0, 0, 0])])),
        done(0xfd, 0, 0)];
    case 0x01: return execute(b.toString('utf16le', b.readUInt32LE(0)), {}, 0xfd);
    case 0x03: return rpc(b);
  }
  throw new Error(`packet type ${type} is not supported`);
}

function send(socket, tokens) {
  const data = Buffer.concat(tokens);
  let at = 0, id = 1;
  do { // packets of 4096 bytes at most, the last one flagged
    const part = data.subarray(at, (at += 4088));
    const header = Buffer.from([4, at >= data.length ? 1 : 0, 0, 0, 0, 0, id++ & 0xff, 0]);
    header.writeUInt16BE(part.length + 8, 2);
    socket.write(Buffer.concat([header, part]));
  } while (at < data.length);
}

function error(message) {
  const b = Buffer.concat([Buffer.from([0x10, 0x27, 0, 0, 1, 16]), usVarchar(message), bVarchar('stand-in'), bVarchar(''), Buffer.alloc(4)]);
  return [token(0xaa, b), done(0xfd, 2, 0)];
}

for (const file of process.argv.slice(2))
  for (const batch of fs.readFileSync(file, 'utf8').split(/^\s*GO\s*$/im)) if (batch.trim()) runBatch(batch);

net.createServer(socket => {
  let pending = Buffer.alloc(0), message = [];
  socket.on('data', chunk => {
    pending = Buffer.concat([pending, chunk]);
    while (pending.length >= 8 && pending.length >= pending.readUInt16BE(2)) {
      const length = pending.readUInt16BE(2), type = pending[0], last = pending[1] & 1;
      message.push(pending.subarray(8, length));
      pending = pending.subarray(length);
      if (!last) continue;
      const body = Buffer.concat(message);
      message = [];
      let tokens;
      try { tokens = answer(type, body); } catch (e) { tokens = error(e.message); }
      send(socket, tokens);
    }
  });
  socket.on('error', () => {});
}).listen(Number(process.env.SQL_PORT || 1433), '127.0.0.1', () => console.log('SQL Server stand-in listening'));
