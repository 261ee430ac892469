// Stands in for Microsoft SQL Server: a small TDS 7.4 server on 127.0.0.1 that System.Data.SqlClient
// connects to without encryption. It takes SQL batches, runs them through TSqlEngine on SQLite and
// answers with result sets, row counts and errors in the form SqlClient reads from SQL Server.
// Usage: SqlServerStub.exe <port> [database file] [script.sql ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServer
{
	public class SqlServerStub : IDisposable
	{
		private readonly TcpListener listener;
		private readonly TSqlEngine engine;

		private SqlServerStub(int port, string dbFile)
		{
			engine = new TSqlEngine(dbFile);
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Thread thread = new Thread(AcceptLoop);
			thread.IsBackground = true;
			thread.Start();
		}

		// Starts the server on 127.0.0.1:port; a null dbFile keeps the database in memory.
		public static SqlServerStub Start(int port, string dbFile)
		{
			return new SqlServerStub(port, dbFile);
		}

		public static void Main(string[] args)
		{
			SqlServerStub server = Start(int.Parse(args[0]), args.Length > 1 ? args[1] : null);
			for (int i = 2; i < args.Length; i++)
			{
				// Script files are run like sqlcmd -i, GO lines separating the batches.
				List<TSqlEngine.Result> results;
				lock (server.engine)
				{
					results = server.engine.ExecuteBatch(File.ReadAllText(args[i]));
				}
				foreach (TSqlEngine.Result r in results)
				{
					if (r.Error != null)
					{
						Console.Error.WriteLine(args[i] + ": " + r.Error);
					}
				}
			}
			Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + args[0]);
			Thread.Sleep(Timeout.Infinite);
		}

		public void Dispose()
		{
			listener.Stop();
			engine.Dispose();
		}

		private void AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				Thread thread = new Thread(Serve);
				thread.IsBackground = true;
				thread.Start(client);
			}
		}

		private void Serve(object state)
		{
			TcpClient client = (TcpClient)state;
			try
			{
				using (NetworkStream stream = client.GetStream())
				{
					int packetSize = 4096;
					byte type;
					byte[] message;
					while (ReadMessage(stream, out type, out message))
					{
						TdsWriter w = new TdsWriter();
						switch (type)
						{
							case 0x12: // PRELOGIN
								WritePreLogin(w);
								break;
							case 0x10: // LOGIN7
								// Any login name and password are accepted. The LOGIN7 record is
								// read only for the packet size and, in WriteLoginAck, the
								// database name, which is taken without checking that it exists.
								packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(message, 8)));
								WriteLoginAck(w, message, packetSize);
								break;
							case 0x01: // SQL batch, after ALL_HEADERS
								int headers = BitConverter.ToInt32(message, 0);
								string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
								List<TSqlEngine.Result> results;
								// All connections share one engine and run their batches one at a
								// time under this lock, where SQL Server runs sessions side by
								// side.
								lock (engine)
								{
									results = engine.ExecuteBatch(sql);
								}
								WriteResults(w, results);
								break;
							case 0x06: // attention: acknowledged with DONE_ATTN
								// The attention only gets its acknowledgement: messages on a
								// connection are handled in turn, so the batch it would cancel has
								// already run to its end.
								w.Done(0xFD, 0x20, 0, 0);
								break;
							// RPC requests (type 0x03), which SqlClient sends for commands with
							// parameters or of type StoredProcedure, get this error here instead
							// of being run.
							default:
								WriteError(w, 50000, "The SQL Server stand-in takes SQL batches only (message type " + type + ").", "");
								w.Done(0xFD, 0x02, 0, 0);
								break;
						}
						w.Send(stream, packetSize);
					}
				}
			}
			catch (IOException)
			{
			}
			finally
			{
				client.Close();
			}
		}

		private static bool ReadMessage(Stream stream, out byte type, out byte[] message)
		{
			MemoryStream body = new MemoryStream();
			byte[] header = new byte[8];
			type = 0;
			while (true)
			{
				if (!ReadFull(stream, header, 8))
				{
					message = null;
					return false;
				}
				type = header[0];
				int length = (header[2] << 8) | header[3];
				byte[] part = new byte[length - 8];
				if (!ReadFull(stream, part, part.Length))
				{
					message = null;
					return false;
				}
				body.Write(part, 0, part.Length);
				if ((header[1] & 0x01) != 0)
				{
					message = body.ToArray();
					return true;
				}
			}
		}

		private static bool ReadFull(Stream stream, byte[] buffer, int count)
		{
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
				{
					return false;
				}
				read += n;
			}
			return true;
		}

		private static void WritePreLogin(TdsWriter w)
		{
			// Options VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS, then terminator.
			byte[][] data =
			{
				new byte[] { 11, 0, 0, 0, 0, 0 },
				new byte[] { 2 },
				new byte[] { 0 },
				new byte[] { 0, 0, 0, 0 },
				new byte[] { 0 }
			};
			int offset = data.Length * 5 + 1;
			for (int i = 0; i < data.Length; i++)
			{
				w.Byte((byte)i);
				w.UShortBE(offset);
				w.UShortBE(data[i].Length);
				offset += data[i].Length;
			}
			w.Byte(0xFF);
			foreach (byte[] d in data)
			{
				w.Bytes(d);
			}
		}

		private static void WriteLoginAck(TdsWriter w, byte[] login, int packetSize)
		{
			int dbOffset = BitConverter.ToUInt16(login, 68);
			int dbLength = BitConverter.ToUInt16(login, 70);
			string database = dbLength == 0 ? "master" : Encoding.Unicode.GetString(login, dbOffset, dbLength * 2);
			w.EnvChange(1, database, "master");
			w.Byte(0xE3); // collation ENVCHANGE: Latin1_General_CI_AS
			w.UShort(1 + 1 + 5 + 1);
			w.Byte(7);
			w.Byte(5);
			w.Bytes(TdsWriter.Collation);
			w.Byte(0);
			w.EnvChange(4, packetSize.ToString(), "4096");
			TdsWriter ack = new TdsWriter();
			ack.Byte(1);
			ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
			ack.BVarChar("Microsoft SQL Server");
			ack.Bytes(new byte[] { 11, 0, 0, 0 });
			w.Byte(0xAD);
			w.UShort(ack.Length);
			w.Bytes(ack.ToArray());
			w.Done(0xFD, 0, 0, 0);
		}

		private static void WriteResults(TdsWriter w, List<TSqlEngine.Result> results)
		{
			bool error = false;
			foreach (TSqlEngine.Result r in results)
			{
				ushort more = 0x01;
				if (r.Error != null)
				{
					WriteError(w, r.ErrorNumber, r.Error, r.Procedure);
					error = true;
					continue;
				}
				if (r.ProcedureEnd)
				{
					w.Byte(0x79); // RETURNSTATUS
					w.Int(0);
					w.Done(0xFE, more, 0xE0, 0);
					continue;
				}
				if (r.Columns != null)
				{
					w.ColMetadata(r.Columns);
					foreach (object[] row in r.Rows)
					{
						w.Row(r.Columns, row);
					}
				}
				byte token = r.Procedure != null ? (byte)0xFF : (byte)0xFD;
				// current command: SELECT (0xC1) rows are not added to the records affected, INSERT (0xC3) are
				ushort command = r.Columns != null ? (ushort)0xC1 : (ushort)0xC3;
				if (r.Count >= 0)
				{
					w.Done(token, (ushort)(more | 0x10), command, r.Count);
				}
				else
				{
					w.Done(token, more, command, 0);
				}
			}
			w.Done(0xFD, error ? (ushort)0x02 : (ushort)0, 0, 0);
		}

		private static void WriteError(TdsWriter w, int number, string message, string procedure)
		{
			TdsWriter e = new TdsWriter();
			e.Int(number);
			e.Byte(1);
			e.Byte(16);
			e.UShort(message.Length);
			e.Bytes(Encoding.Unicode.GetBytes(message));
			e.BVarChar("127.0.0.1");
			e.BVarChar(procedure ?? "");
			e.Int(1);
			w.Byte(0xAA);
			w.UShort(e.Length);
			w.Bytes(e.ToArray());
		}
	}

	// Builds a TDS token stream and sends it as packets of type 0x04 (tabular result).
	internal class TdsWriter
	{
		public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		private static readonly DateTime Epoch = new DateTime(1900, 1, 1);
		private readonly MemoryStream buffer = new MemoryStream();

		public int Length { get { return (int)buffer.Length; } }
		public byte[] ToArray() { return buffer.ToArray(); }
		public void Byte(byte b) { buffer.WriteByte(b); }
		public void Bytes(byte[] b) { buffer.Write(b, 0, b.Length); }
		public void UShort(int v) { Bytes(BitConverter.GetBytes((ushort)v)); }
		public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
		public void UShortBE(int v) { Byte((byte)(v >> 8)); Byte((byte)v); }

		public void BVarChar(string s)
		{
			Byte((byte)s.Length);
			Bytes(Encoding.Unicode.GetBytes(s));
		}

		public void EnvChange(byte type, string newValue, string oldValue)
		{
			Byte(0xE3);
			UShort(3 + 2 * (newValue.Length + oldValue.Length));
			Byte(type);
			BVarChar(newValue);
			BVarChar(oldValue);
		}

		public void Done(byte token, ushort status, ushort command, long count)
		{
			Byte(token);
			UShort(status);
			UShort(command);
			Bytes(BitConverter.GetBytes(count));
		}

		public void ColMetadata(List<TSqlEngine.Column> columns)
		{
			Byte(0x81);
			UShort(columns.Count);
			foreach (TSqlEngine.Column c in columns)
			{
				Int(0);
				UShort(0x0001 | 0x0008); // nullable, updatable
				switch (c.Type)
				{
					case TSqlEngine.ColumnType.Int:
					case TSqlEngine.ColumnType.BigInt:
						Byte(0x26);
						Byte(c.Type == TSqlEngine.ColumnType.Int ? (byte)4 : (byte)8);
						break;
					case TSqlEngine.ColumnType.Bit:
						Byte(0x68);
						Byte(1);
						break;
					case TSqlEngine.ColumnType.Float:
						Byte(0x6D);
						Byte(8);
						break;
					case TSqlEngine.ColumnType.Decimal:
						Byte(0x6A);
						Byte(DecimalLength(c.Precision));
						Byte(c.Precision);
						Byte(c.Scale);
						break;
					case TSqlEngine.ColumnType.DateTime:
						Byte(0x6F);
						Byte(8);
						break;
					default:
						// Every other column type goes out as nvarchar(4000), or nvarchar(max) for
						// long columns, with the one fixed collation, where SQL Server would send
						// varchar columns as varchar.
						Byte(0xE7);
						UShort(c.Long ? 0xFFFF : 8000);
						Bytes(Collation);
						break;
				}
				BVarChar(c.Name);
			}
		}

		public void Row(List<TSqlEngine.Column> columns, object[] row)
		{
			Byte(0xD1);
			for (int i = 0; i < columns.Count; i++)
			{
				TSqlEngine.Column c = columns[i];
				object v = row[i];
				switch (c.Type)
				{
					case TSqlEngine.ColumnType.Int:
						if (v == null) { Byte(0); } else { Byte(4); Int((int)v); }
						break;
					case TSqlEngine.ColumnType.BigInt:
						if (v == null) { Byte(0); } else { Byte(8); Bytes(BitConverter.GetBytes((long)v)); }
						break;
					case TSqlEngine.ColumnType.Bit:
						if (v == null) { Byte(0); } else { Byte(1); Byte((bool)v ? (byte)1 : (byte)0); }
						break;
					case TSqlEngine.ColumnType.Float:
						if (v == null) { Byte(0); } else { Byte(8); Bytes(BitConverter.GetBytes((double)v)); }
						break;
					case TSqlEngine.ColumnType.Decimal:
						if (v == null) { Byte(0); } else { DecimalValue((decimal)v, c); }
						break;
					case TSqlEngine.ColumnType.DateTime:
						if (v == null)
						{
							Byte(0);
						}
						else
						{
							DateTime d = (DateTime)v;
							Byte(8);
							Int((d.Date - Epoch).Days);
							Int((int)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond));
						}
						break;
					default:
						byte[] text = v == null ? null : Encoding.Unicode.GetBytes((string)v);
						if (!c.Long)
						{
							if (text == null) { UShort(0xFFFF); } else { UShort(text.Length); Bytes(text); }
						}
						else if (text == null)
						{
							Bytes(BitConverter.GetBytes(ulong.MaxValue));
						}
						else
						{
							// PLP: total length, one chunk, terminator
							Bytes(BitConverter.GetBytes((ulong)text.Length));
							if (text.Length > 0) { Int(text.Length); Bytes(text); }
							Int(0);
						}
						break;
				}
			}
		}

		private static byte DecimalLength(byte precision)
		{
			return precision <= 9 ? (byte)5 : precision <= 19 ? (byte)9 : precision <= 28 ? (byte)13 : (byte)17;
		}

		private void DecimalValue(decimal value, TSqlEngine.Column c)
		{
			decimal scaled = decimal.Round(Math.Abs(value), c.Scale, MidpointRounding.AwayFromZero);
			for (int i = 0; i < c.Scale; i++)
			{
				scaled *= 10;
			}
			int[] bits = decimal.GetBits(decimal.Truncate(scaled));
			byte length = DecimalLength(c.Precision);
			Byte(length);
			Byte(value < 0 ? (byte)0 : (byte)1);
			byte[] magnitude = new byte[16];
			Buffer.BlockCopy(bits, 0, magnitude, 0, 12);
			buffer.Write(magnitude, 0, length - 1);
		}

		public void Send(Stream stream, int packetSize)
		{
			byte[] data = buffer.ToArray();
			int payload = packetSize - 8;
			int offset = 0;
			byte packetId = 1;
			do
			{
				int n = Math.Min(payload, data.Length - offset);
				bool last = offset + n >= data.Length;
				byte[] packet = new byte[n + 8];
				packet[0] = 0x04;
				packet[1] = last ? (byte)0x01 : (byte)0x00;
				packet[2] = (byte)((n + 8) >> 8);
				packet[3] = (byte)(n + 8);
				packet[5] = 0x33;
				packet[6] = packetId++;
				Buffer.BlockCopy(data, offset, packet, 8, n);
				stream.Write(packet, 0, packet.Length);
				offset += n;
			}
			while (offset < data.Length);
			stream.Flush();
		}
	}
}
