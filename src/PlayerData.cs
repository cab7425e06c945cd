/*
 * Holds one player's state, built from a PlayerContainer. The constructors copy its ID and name,
 * load the character sprite from the Resources path in playerCharacter, and set points to zero.
 * When an avatar is given, InitPlayerAvatar puts the sprite on the avatar's SpriteRenderer and,
 * for known character paths, swaps in the matching animator controller and sound folder. SetSong
 * gives the player a fresh empty song from SongCreator.EmptySong for the given instrument set.
 */
using UnityEngine;
public class PlayerData{
	public PlayerContainer container;
	public Song song;

	public int points;
	public int ID;
	public string name;
	public Sprite Character;
	public GameObject Avatar;
	//Fallback konstruktori
	public PlayerData(){
		name = "The Shy Bunny";
		points = 9001;
	}

	/* 
	 * PlayerContainerin pohjalta luotu PlayerData
	 */
	public PlayerData(PlayerContainer cont){
		container = cont;
		points = 0;
		ID = cont.ID;
		name = cont.playerName;
		// Resources.Load returns null when no sprite exists at that path, which leaves Character
		// null.
		Character = Resources.Load<Sprite>(cont.playerCharacter);
		// No avatar is given here, so InitPlayerAvatar has none to set up.
		InitPlayerAvatar ();
	}
	public PlayerData(PlayerContainer cont,GameObject Avatar1){
		container = cont;
		points = 0;
		ID = cont.ID;
		name = cont.playerName;
		Character = Resources.Load<Sprite>(cont.playerCharacter);
		Avatar=Avatar1;
		InitPlayerAvatar ();
	}

	/// <summary>
	/// The two overloads build the same kind of empty song and differ only in taking enum values or
	/// Instrument assets.
	/// </summary>
	public void SetSong(Instruments[] set){
		song = SongCreator.EmptySong (set, 16, Notes.A, 0);
	}
	public void SetSong(Instrument[] set){
		song = SongCreator.EmptySong (set, 16, Notes.A, 0);
	}
	/// <summary>
	/// Returns at once without an avatar. Otherwise it sets the sprite, then compares
	/// playerCharacter with each SpritePath.Characters constant; a path that matches none keeps the
	/// sprite but leaves the avatar's animator and sounds as they were. mom5 maps to the Baby
	/// folders and white8 to the Pretty and White folders. Matching reads container, which both
	/// calling constructors set from cont.
	/// </summary>
	private void InitPlayerAvatar(){
		if (Avatar == null)
			return;
		Avatar.GetComponent<SpriteRenderer> ().sprite = Character;
		// For example, a playerCharacter of "Artists/Pinkki" equals crazy1, so the avatar loads
		// Animations/Crazy/crazy and the sounds under Sounds/Characters/Crazy/.
		if (container.playerCharacter.Equals (StaticHelper.SpritePath.Characters.crazy1)) {
			Avatar.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController> ("Animations/Crazy/crazy");
			Avatar.GetComponent<Animation_controller> ().InitializeSounds ("Sounds/Characters/Crazy/");
		}
		if (container.playerCharacter.Equals (StaticHelper.SpritePath.Characters.furHat2)) {
			Avatar.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController> ("Animations/FurHat/Fur");
			Avatar.GetComponent<Animation_controller> ().InitializeSounds ("Sounds/Characters/Fur/");
		}
		if (container.playerCharacter.Equals (StaticHelper.SpritePath.Characters.grumpy3)) {
			Avatar.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController> ("Animations/Grumpy/Grumpy");
			Avatar.GetComponent<Animation_controller> ().InitializeSounds ("Sounds/Characters/Grumpy/");
		}
		if (container.playerCharacter.Equals (StaticHelper.SpritePath.Characters.jungle4)) {
			Avatar.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController> ("Animations/Jungle/Jungle");
			Avatar.GetComponent<Animation_controller> ().InitializeSounds ("Sounds/Characters/Jungle/");
		}
		if (container.playerCharacter.Equals (StaticHelper.SpritePath.Characters.mom5)) {
			Avatar.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController> ("Animations/Baby/Baby");
			Avatar.GetComponent<Animation_controller> ().InitializeSounds ("Sounds/Characters/Baby/");
		}
		if (container.playerCharacter.Equals (StaticHelper.SpritePath.Characters.nerd6)) {
			Avatar.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController> ("Animations/Nerd/Nerd");
			Avatar.GetComponent<Animation_controller> ().InitializeSounds ("Sounds/Characters/Nerd/");
		}
		if (container.playerCharacter.Equals (StaticHelper.SpritePath.Characters.rock7)) {
			Avatar.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController> ("Animations/Rock/Rock");
			Avatar.GetComponent<Animation_controller> ().InitializeSounds ("Sounds/Characters/Rock/");
		}
		if (container.playerCharacter.Equals (StaticHelper.SpritePath.Characters.white8)) {
			Avatar.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController> ("Animations/White/Pretty");
			Avatar.GetComponent<Animation_controller> ().InitializeSounds ("Sounds/Characters/Pretty/");
		}
	}
}
