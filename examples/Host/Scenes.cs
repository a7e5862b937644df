using UnityEngine;
namespace FallenWorld.Host
{
	public static partial class Scenes
	{
		public static void EndingScene() { }
		public static void CreditsScene() { }
		public static void IntroScene() { }
	}
}
