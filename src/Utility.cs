/// <summary>
/// Namespace named by Data_Lobby.cs; nothing in it is used yet.
/// </summary>
namespace Utility
{
}
