// Stand-in for Photon's client library namespace ExitGames.Client.Photon (the game imports it; nothing from it is called).
namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1 }
}
