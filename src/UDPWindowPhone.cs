/*
 * Subclasses UDPConnection without adding or overriding any member.
 */
using UnityEngine;
using System.Net.Sockets;

public class UDPWindowPhone : UDPConnection
{
}
