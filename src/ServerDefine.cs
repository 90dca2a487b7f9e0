/*
 * Keeps a rotating list of servers whose head, read through GetServer, is the one to connect to.
 * Each failed connection moves the head to the end and counts the move. Once every server has been
 * tried, the next failure shows an alert, resets the count and returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerDefine {
	/// <summary>
	/// Danh sách server service
	/// </summary>
	public static List<SeverConnect> listServer = new List<SeverConnect>() {
		new SeverConnect{SERVER_NAME = "203.0.113.10", SERVER_PORT = 9933, SERVER_PORT_SW=8080, ZONE = "Fishing"},
		new SeverConnect{SERVER_NAME = "203.0.113.11", SERVER_PORT = 9933, SERVER_PORT_SW=8080, ZONE = "Fishing"}
	};

	/// <summary>
	/// Hàm thay đổi server khi ko thể đăng nhập đến server trong stack
	/// </summary>
	/// <returns>Trả về bằng True nếu không thể đăng nhập đến servicer</returns>
	static int countServer = 0;
	public static bool ConnectServerFail() {
		Debug.Log("connect sv fail: " + listServer[0].SERVER_NAME);
		// With two servers, the first and second failures rotate the list and return false. The
		// third finds countServer at 2, alerts and returns true, leaving the list back in its
		// starting order.
		if(countServer >= listServer.Count) {
			AlertDialog.Instance.ShowAlerDialog("Lỗi Kết nối!", "Không thể đăng nhập đến sever");
			countServer = 0;
			return true;
		}
		SeverConnect temp = new SeverConnect(listServer[0]);
		listServer.RemoveAt(0);
		listServer.Add(temp);
		countServer++;
		return false;
	}

	/// <summary>
	/// Lấy ra server hiện tại để kết nối
	/// </summary>
	/// <value>The server.</value>
	public static SeverConnect GetServer {
		get {
			return listServer[0];
		}
	}
}

public class SeverConnect {
	public string SERVER_NAME;
	public int SERVER_PORT;
	public int SERVER_PORT_SW;
	public string ZONE;

	public SeverConnect() {

	}
	/// <summary>
	/// Copies all four fields; a field added to SeverConnect must also be copied here, or a
	/// rotation would drop its value.
	/// </summary>
	public SeverConnect (SeverConnect _sv) {
		SERVER_NAME = _sv.SERVER_NAME;
		SERVER_PORT = _sv.SERVER_PORT;
		SERVER_PORT_SW = _sv.SERVER_PORT_SW;
		ZONE = _sv.ZONE;
	}
}
