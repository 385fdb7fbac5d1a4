using UnityEngine;
using P8Graph;
using System.Collections.Generic;
using System;
using System.Text;

namespace P8Graph
{
	/// <summary>
	/// A graph node, written as text in the form "name:conn,conn,:x,y,z".
	/// </summary>
	public class Node
	{
		/// <summary>
		/// Name of the node
		/// </summary>
		public string name;

		/// <summary>
		/// Position vector.
		/// </summary>
		public Vector3 Position = Vector3.zero;

		/// <summary>
		/// Node separator between connections array and show position
		/// </summary>
		public static char NODE_KEY_SEPARATOR = ':';

		/// <summary>
		/// Nodes separator
		/// </summary>
		public static char NODE_VALUE_SEPARATOR = ',';

		/// <summary>
		/// The position factor.
		/// </summary>
		public static float POSITION_FACTOR = 1.0f;

		/// <summary>
		/// Store the ways that this node has to other nodes. Key => name Value => cost.
		/// </summary>
		private Dictionary<string, int> _connections = new Dictionary<string, int>();

		/// <summary>
		/// Gets the connections.
		/// </summary>
		/// <value>The connections.</value>
		public Dictionary<string, int> Connections
		{
			get
			{
				return _connections;
			}
		}

		/// <summary>
		/// Add a new connection to otner Node.
		/// </summary>
		/// <param name="conn">Conn.</param>
		public void AddConnection(string conn)
		{
			//ignore null object
			if (string.IsNullOrEmpty(conn))
			{
				// Empty names are skipped, which also drops the empty piece left by a trailing
				// comma.
				return;
			}

			if (!_connections.ContainsKey(conn))
			{
				// Every connection costs 1, and a duplicate is ignored.
				_connections.Add(conn, 1);
			}
		}

		/// <summary>
		/// Constructs a Strint that describe the node.
		/// </summary>
		/// <example>O:7,8,23,5,15,:0,200,300</example>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			//Name
			sb.Append(name);
			sb.Append(NODE_KEY_SEPARATOR);

			//Connections
			foreach(KeyValuePair<string,int> conn in _connections)
			{
				sb.Append(conn.Key);
				sb.Append(NODE_VALUE_SEPARATOR);
			}
			// Each position value is cast to int before it is multiplied by POSITION_FACTOR, so x
			// 7.9 with factor 1 is written as "7".
			sb.Append(NODE_KEY_SEPARATOR);

			//Position
			string xx = ((int)this.Position.x * POSITION_FACTOR).ToString();
			sb.Append(xx);
			sb.Append(NODE_VALUE_SEPARATOR);

			string yy = ((int)this.Position.y * POSITION_FACTOR).ToString();
			sb.Append(yy);
			sb.Append(NODE_VALUE_SEPARATOR);

			string zz = ((int)this.Position.z * POSITION_FACTOR).ToString();
			sb.Append(zz);

			return sb.ToString();
		}

		/// <summary>
		/// Takes a string and configures all variables based on it.
		/// </summary>
		/// <param name="line">Line of text that represents this node.</param>
		public void FromString(string line)
		{
			//Clear the connections, because neighbor can keep some of this node connections.
			this._connections.Clear();

			//take the data separator
			string[] dataLine = line.Split(NODE_KEY_SEPARATOR);
			
			//name
			this.name = dataLine[0].Trim();
			
			//connections
			string[] conns = dataLine[1].Split(NODE_VALUE_SEPARATOR);
			// ToString ends the list with a comma, so Split leaves an empty last entry for
			// AddConnection to drop.
			foreach(string conn in conns)
			{
				AddConnection(conn.Trim());
			}
			
			
			//position
			if (dataLine.Length > 2)
			{
				string[] posArray = dataLine[2].Split(NODE_VALUE_SEPARATOR);
				if (posArray.Length > 0)
				{
					// Convert.ToInt16 takes only whole numbers from -32768 to 32767 and throws on
					// anything else, an empty string included. Dividing undoes the scaling done in
					// ToString.
					this.Position.x = Convert.ToInt16( posArray[0].Trim() ) / POSITION_FACTOR;
				}
				if (posArray.Length > 1)
				{
					this.Position.y = Convert.ToInt16( posArray[1].Trim() ) / POSITION_FACTOR;
				}
				if (posArray.Length > 2)
				{
					this.Position.z = Convert.ToInt16( posArray[2].Trim() ) / POSITION_FACTOR;
				}
			}
		}

	}
}
