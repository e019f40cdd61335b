/*
 * Subclasses UDPConnection without adding or overriding any member.
 */
using UnityEngine;

public class UdpIphone : UDPConnection
{
}
