/*
 * Plays one indexed track at a time with fades. Calling playMusic with a new index while a track
 * plays fades it out, and updateVolume then starts musNext at zero volume or stops if none is
 * queued; the same index snaps volume back to full. musicStart fetches the clip from a temporary
 * musicList instance, applies a per-track loudness from a four-entry table, and may start partway
 * in with a fade-in. Output volume multiplies fade level, pause factor, track factor and mult.
 */
using UnityEngine;

[System.Serializable]
public class SCR_music : MonoBehaviour
{
public GameObject musicListObj;


private float vol = 1.0f;
private float volTarget = 1.0f;
private float volSpeed;

private int counterMult = 1;
private float volMult = 1.0f;
private float volUnique;

private bool isPlaying;

private int musCurrent = -1;
private int musNext = -1;

private float mult = 1.0f;


public virtual void setCounterMult(int com)
{
counterMult = com;
}

private float startPoint;

public virtual void Update()
{
if(vol != volTarget) updateVolume();
}


public virtual void playMusic(int com)
{
if(com != musCurrent)
{
	if(isPlaying)
	{
	volSpeed = 0.01f;
	volTarget = 0;
	musNext = com;
	}
	else
	{
	musCurrent = com;
	musicStart();
	}
}
else
{
volMult = 1.0f;
vol = 1.0f;
volTarget = 1.0f;

setVolume();
}
}


public virtual void playMusicFadeIn(int com, float sp)
{
startPoint = sp;
playMusic(com);
}


private void musicStart()
{
volMult = 1.0f;

if(startPoint == 0)
vol = 1.0f;
else
{
vol = 0;
volSpeed = 0.02f;
}

volTarget = 1.0f;

float[] mult = new float[4];

mult = new float[]{0.425f, 0.525f, 1.0f, 0.75f};
	           
volUnique = mult[musCurrent];

setVolume();

GameObject musicList = (GameObject)Instantiate(musicListObj, Vector3.zero, new Quaternion(0, 0, 0, 0));
audio.clip = ((SCR_musicList)musicList.GetComponent(typeof(SCR_musicList))).music[musCurrent];

if(startPoint > 0)
{
audio.time = startPoint;
startPoint = 0;
}
else audio.time = 0;

audio.Play();
isPlaying = true;

Destroy(musicList);

musNext = -1;
}


private void updateVolume()
{
if(vol < volTarget)
{
// Steps are per frame, so fade length depends on frame rate and counterMult.
vol = vol + (volSpeed * counterMult);

if(vol >= volTarget) vol = volTarget;
}
else if(vol > volTarget)
{
vol = vol - (volSpeed * counterMult);

if(vol <= volTarget)
{
vol = volTarget;

if(musNext == -1) stopMusic();
else
{
musCurrent = musNext;
musicStart();
}
}

}

setVolume();
}

private void setVolume()
{
audio.volume = vol * volMult * volUnique * mult;
}


public virtual void fadeMusic(float fs)
{
volTarget = 0;
musNext = -1;
volSpeed = fs;
}

public virtual void stopMusic()
{
audio.Stop();
musCurrent = -1;
musNext = -1;

isPlaying = false;
}


public virtual void gamePause(bool paused)
{
if(paused) volMult = 0.5f;
else	volMult = 1.0f;

setVolume();
}
}
