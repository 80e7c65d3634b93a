/*
 * Keeps one static list of HTTP connections so CloseConnection can cancel every registered
 * connection at once and then empty the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Lorroren.Http;

public class ApiConnectionManager {

	private static List<Connection> connections = new List<Connection>();

	public static void AddConnection(Connection connection){
		connections.Add (connection);
	}

	public static void CloseConnection(){
		connections.ForEach ((c) => {
			c.Cancel ();
		});
		connections.Clear ();
	}

}
