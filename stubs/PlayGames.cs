// Stand-in for the Play Games plug-in: EndpointDetails.cs names its GooglePlayGames.Native namespace,
// which a referenced assembly shows only through a type in it.
namespace GooglePlayGames.Native {
	internal static class NativeClient {
	}
}
