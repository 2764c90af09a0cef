/*
 * Plays game sounds through AudioController: a random clip as allMark passes each multiple of 100,
 * and per-character clips named in the character config. Role sounds use the avatar id saved as
 * the "Avatar" prop count, and each name becomes an AudioType by enum name, so config names must
 * match enum members or Enum.Parse throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Record;

class GameSound : TSingleton<GameSound>
{
    /// <summary>
    /// Highest hundred-count of allMark already handled, so each multiple of 100 is considered only
    /// once per instance.
    /// </summary>
    int playMarkCount = 0;
    public void PlayMarkSound()
    {
        if(GamePlayer.Instance.IsFly)
            return;
        // Example: allMark 250 gives 2; if playMarkCount is below 2 it becomes 2 before the random
        // roll, so a skipped roll is not retried.
        int markCount = (int)(InGamePanel.Instance.allMark /100f);
        if(playMarkCount >= markCount)
            return;
        playMarkCount = markCount;
        // Range(0,100) yields 0 to 99, so the sound plays for 81 values in 100.
        int number = UnityEngine.Random.Range(0,100);
        if(number > 80)
            return;
        // Picks one of the four consecutive AudioType values 153 to 156 at random.
        AudioController.AudioType gameType = (AudioController.AudioType)(153 + UnityEngine.Random.Range(0,4));
        AudioController.Instance.Play(gameType,false);
    }

    /// <summary>
    /// Stops every other character's select sound and starts avtarId's unless it is already
    /// playing; returns the clip length, or 0 when nothing new starts.
    /// </summary>
    public float PlayRoleSound(int avtarId)
    {
        float length = 0.0f;
        Dictionary<int,CharacterConfig> dic = ConfigManager.GetCharacterConfig();
        foreach (var item in dic)
        {
            if(item.Value.sound_select == string.Empty || item.Value.sound_select == null)
            {
            
            }
            else
            {
                AudioController.AudioType soundAc = (AudioController.AudioType)System.Enum.Parse(
                typeof(AudioController.AudioType), item.Value.sound_select);

                if(avtarId != item.Key)
                {
                     AudioController.Instance.Stop(soundAc);
                }
                else
                {
                    if (!AudioController.Instance.IsPlaying(soundAc))
                    {
                        AudioSource audio = AudioController.Instance.Play(soundAc, false);
                        if(audio != null)
                            length = audio.clip.length;
                    }
                }
            }
        }
        return length;
    }
    private void Play(string soundName)
    {
        if(soundName == string.Empty || soundName == null)
            return;
        AudioController.AudioType gameType = (AudioController.AudioType)System.Enum.Parse(
        typeof(AudioController.AudioType), soundName);
        AudioController.Instance.Play(gameType , false);
    }

    /// <summary>
    /// The four role methods differ only in the config field played; a missing config plays
    /// nothing.
    /// </summary>
    public void PlayRoleStartSound()
    {
        int avtarid = PropRecord.getPropCount("Avatar");
        CharacterConfig config = ConfigManager.GetCharacterConfig(avtarid);
        if(config != null)
        {
            Play(config.sound_start);
        }
    }

    public void PlayRoleBuffSound()
    {
        int avtarid = PropRecord.getPropCount("Avatar");
        CharacterConfig config = ConfigManager.GetCharacterConfig(avtarid);
        if(config != null)
        {
            Play(config.sound_buff);
        }
    }

    public void PlayRoleFlySound()
    {
        int avtarid = PropRecord.getPropCount("Avatar");
        CharacterConfig config = ConfigManager.GetCharacterConfig(avtarid);
        if(config != null)
        {
            Play(config.sound_fly);
        }
    }

    public void PlayRoleDeathSound()
    {
        int avtarid = PropRecord.getPropCount("Avatar");
        CharacterConfig config = ConfigManager.GetCharacterConfig(avtarid);
        if(config != null)
        {
            Play(config.sound_death);
        }
    }
}
