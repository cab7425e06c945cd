/*
 * Holds string constants for Resources paths: drum and character voice clips under InstrumentPath,
 * character sprites under SpritePath, and a fixed beatbox instrument set. Each path joins a root
 * folder with a name, so changing a rootDir moves every path built from it. PlayerData compares
 * playerCharacter with the SpritePath.Characters values to choose animations and sounds.
 */
using UnityEngine;
using Assets.Scripts;

public static class StaticHelper{

	public static class InstrumentPath{
		public static class Drums{
			/// <summary>
			/// Static readonly initializers run in the order they are written, so rootDir must stay
			/// above the fields that use it; placed below them, it would still be null there and
			/// the prefix would drop out of those paths.
			/// </summary>
			public static readonly string rootDir = "Sounds/Drums/";
			public static readonly string BasicBass = rootDir + "BassKick";

		}

		public static class Voices{
			public static readonly string rootDir = "Sounds/Characters/";
			/// <summary>
			/// Each character's three voice clip paths are its prefix plus one of these suffixes,
			/// e.g. crazy1 + basic gives "Sounds/Characters/Crazy/Hopso_tytto_perus".
			/// </summary>
			private static readonly string basic = "perus", lose = "tappio" , win = "voitto";
			 
			/// <summary>
			/// The prefixes are private and only the Default, Lose and Win paths are public; for
			/// example, furHat2Lose becomes "Sounds/Characters/Fur/Karvahattu_tappio".
			/// </summary>
			private static readonly string crazy1 = rootDir+"Crazy/Hopso_tytto_";
			public static readonly string crazy1Default = crazy1+basic;
			public static readonly string crazy1Lose= crazy1+lose;
			public static readonly string crazy1Win = crazy1+win;

			private static readonly string furHat2 = rootDir+"Fur/Karvahattu_";
			public static readonly string furHat2Default = furHat2+basic; 
			public static readonly string furHat2Lose= furHat2+lose;
			public static readonly string furHat2Win = furHat2+win;

			private static readonly string grumpy3 = rootDir+"Grumpy/Kiukkuinen_";
			public static readonly string grumpy3Default = grumpy3+basic; 
			public static readonly string grumpy3Lose= grumpy3+lose;
			public static readonly string grumpy3Win = grumpy3+win;

			private static readonly string jungle4 = rootDir+"Jungle/Korilas_";
			public static readonly string jungle4Default = jungle4+basic; 
			public static readonly string jungle4Lose= jungle4+lose;
			public static readonly string jungle4Win = jungle4+win;

			private static readonly string nerd6 = rootDir+"Nerd/Nortti_";
			public static readonly string nerd6Default = nerd6+basic; 
			public static readonly string nerd6Lose= nerd6+lose;
			public static readonly string nerd6Win = nerd6+win;

			/// <summary>
			/// There is no rock entry among the voices, and baby and pretty carry no number.
			/// PlayerData pairs the SpritePath keys mom5 and white8 with the Baby and Pretty sound
			/// folders.
			/// </summary>
			private static readonly string baby = rootDir+"Baby/Poikavauva_";
			public static readonly string babyDefault = baby+basic; 
			public static readonly string babyLose= baby+lose;
			public static readonly string babyWin = baby+win;

			private static readonly string pretty = rootDir+"Pretty/Kaunis_blondi_";
			public static readonly string prettyDefault = pretty+basic; 
			public static readonly string prettyLose= pretty+lose;
			public static readonly string prettyWin = pretty+win;
		}
	}

	public static class SpritePath{
		public static class Characters{
			/// <summary>
			/// These are Resources sprite paths written without file extensions, the form
			/// Resources.Load expects; PlayerData both loads them and compares them with string
			/// Equals.
			/// </summary>
			public static readonly string rootDir = "Artists/";
			public static readonly string crazy1 = rootDir+"Pinkki";
			public static readonly string furHat2 = rootDir+"Karvahattu";
			public static readonly string grumpy3 = rootDir+"grumpynote";
			public static readonly string jungle4 = rootDir+"iso1";
			public static readonly string mom5 = rootDir+"vauva";
			public static readonly string nerd6 = rootDir+"nerd";
			public static readonly string rock7 = rootDir+"RockNote";
			public static readonly string white8 = rootDir+"WhiteNote";
		}
	}

	#pragma warning disable
	/// <summary>
	/// Seven Instruments values in a fixed order, the kind of array PlayerData.SetSong accepts;
	/// every use of this field shares the same one array instance.
	/// </summary>
	public static Instruments[] InstrumentSetBeatbox = { Instruments.beatboxKick, Instruments.beatboxSnare, Instruments.beatboxHihat, Instruments.beatboxEmu, Instruments.BeatBoxTou, Instruments.beatboxAa, Instruments.beatboxPau };
	#pragma warning restore
}
