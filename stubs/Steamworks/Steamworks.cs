// Stand-in for the Steamworks namespace: src/Socialite.cs imports it but uses none of its symbols;
// Steam itself is reached through the native SteamWrapper stand-in (SteamWrapper.c).
namespace Steamworks {
}
