using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Socket connection for web
/// </summary>
public class UDPWeb : UDPConnection
{
}
