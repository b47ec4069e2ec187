/*
 * Serializable pair of BGM and SE volume levels. Its setters store a value and pass it straight to
 * Sound, while SetAllVolume reapplies both stored values.
 */
using System;
using UnityEngine;

[Serializable]
public class Volume
{
	public float Bgm;													// BGMの音量
	public float Se;													// SEの音量

	public  Volume()
	{
		// Defaults are squared: 0.5 becomes 0.25 for BGM and 0.7 becomes 0.49 for SE.
		Bgm = Mathf.Pow(0.5f, 2);										// ラウドネスを使用
		Se = Mathf.Pow(0.7f, 2);										// ラウドネスを使用
	}

	public void SetBgm(float value)
	{
		Bgm = value;
		Sound.SetVolume(Sound.eType.Bgm, value);						// 音量変更
	}

	public void SetSe(float value)
	{
		Se = value;
		Sound.SetVolume(Sound.eType.Se, value);							// 音量変更
	}

	public void SetAllVolume()
	{
		Sound.SetVolume(Sound.eType.Bgm, Bgm);							// 音量変更
		Sound.SetVolume(Sound.eType.Se, Se);
	}

}
