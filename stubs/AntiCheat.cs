// Stand-in for the anti-cheat package (CodeStage.AntiCheat): obscured values are held XOR-encoded
// in memory and PlayerPrefsObscured keeps them encoded in PlayerPrefs.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat
{
	public static class PlayerPrefsObscured
	{
		const int Key = 0x5A3C96E1;
		static string Name(string key) { return "obscured_" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(key)); }
		public static void SetInt(string key, int v) { PlayerPrefs.SetString(Name(key), "i" + (v ^ Key)); }
		public static void SetFloat(string key, float v) { PlayerPrefs.SetString(Name(key), "f" + (BitConverter.SingleToInt32Bits(v) ^ Key)); }
		public static int GetInt(string key, int def = 0)
		{
			string s = PlayerPrefs.GetString(Name(key), "");
			return s.StartsWith("i") ? int.Parse(s.Substring(1)) ^ Key : def;
		}
		public static float GetFloat(string key, float def = 0)
		{
			string s = PlayerPrefs.GetString(Name(key), "");
			return s.StartsWith("f") ? BitConverter.Int32BitsToSingle(int.Parse(s.Substring(1)) ^ Key) : def;
		}
		public static bool HasKey(string key) { return PlayerPrefs.HasKey(Name(key)); }
		public static void Save() { PlayerPrefs.Save(); }
	}
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredFloat
	{
		const int Key = 0x2B7E1516;
		int hidden;
		ObscuredFloat(float v) { hidden = BitConverter.SingleToInt32Bits(v) ^ Key; }
		float Value { get { return BitConverter.Int32BitsToSingle(hidden ^ Key); } }
		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
		public static implicit operator float(ObscuredFloat v) { return v.Value; }
		public override string ToString() { return Value.ToString(); }
	}
	public struct ObscuredInt
	{
		const int Key = 0x3C6EF372;
		int hidden;
		ObscuredInt(int v) { hidden = v ^ Key; }
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
		public static implicit operator int(ObscuredInt v) { return v.hidden ^ Key; }
		public override string ToString() { return ((int)this).ToString(); }
	}
}
