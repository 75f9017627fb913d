/*
 * Plays the chameleon's sound effects and a looping level music track. In Start it hooks its play
 * methods onto the events of Cameleon_Manager and its tongue manager. Each effect goes through
 * PlayOneShotSound, which does nothing when Options.Sound is off. Music muting follows
 * Options.Music at start and OnMusicChange while enabled.
 */
using UnityEngine;

[RequireComponent (typeof (Cameleon_Manager))]
public class Cameleon_SoundManager : MonoBehaviour
{
	public static Cameleon_SoundManager Instance;

	public AudioClip tireLangue;
	public AudioClip gobe;
	public AudioClip miss;
	public AudioClip assome;
	public AudioClip getBonus;
	public AudioClip victory;
	public AudioClip defeat;
	public AudioClip[] levelMusics;
	
	public AudioSource sourceMusic;
	public AudioSource sourceSound;

	private Cameleon_Manager manager;

	void Awake ()
	{
		Instance = this;
	}

	#region Init
	// Use this for initialization
	void Start ()
	{
		// Done in Start because Cameleon_Manager assigns Langue in its Awake.
		manager = GetComponent<Cameleon_Manager>();
		manager.OnGetStun += PlayAssome;
		manager.OnGetBonus += PlayGetBonus;
		manager.Langue.OnTireLangue += PlayTireLangue;
		manager.Langue.OnEatInsecte += PlayGobe;
		manager.Langue.OnMissInsect += PlayMissInsect;

		PlayRandomLevelMusic();
	}

	void OnEnable ()
	{
		Options.OnMusicChange += OnMusicChange;
	}

	void OnDisable ()
	{
		Options.OnMusicChange -= OnMusicChange;	
	}
	#endregion

	void PlayRandomLevelMusic ()
	{
		// Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
		// picked.
		sourceMusic.clip = levelMusics[Random.Range(0, levelMusics.Length)];
		sourceMusic.loop = true;
		sourceMusic.Play();
		// Music always starts playing and is only muted, so turning music on later resumes it
		// mid-track.
		sourceMusic.mute = !Options.Music;
	}

	void OnMusicChange (bool _active)
	{
		sourceMusic.mute = !_active;
	}
	
	#region Play clips
	public void PlayOneShotSound (AudioClip _sound, float _volumeScale = 1)
	{
		if (!Options.Sound)
			return;
		
		sourceSound.PlayOneShot(_sound, _volumeScale);
	}

	void PlayTireLangue ()
	{
		PlayOneShotSound(tireLangue, 1f);
	}

	void PlayGobe (Insecte_Base _insect)
	{
		PlayOneShotSound(gobe, 1f);
	}

	void PlayMissInsect ()
	{
		PlayOneShotSound(miss, 1f);
	}

	void PlayAssome ()
	{
		PlayOneShotSound(assome, 1f);
	}

	void PlayGetBonus ()
	{
		PlayOneShotSound(getBonus, 1f);	
	}
	
	public void PlayVictory ()
	{
		PlayOneShotSound(victory, 1f);
	}
	
	public void PlayDefeat ()
	{
		PlayOneShotSound(defeat, 1f);
	}
	#endregion
}
