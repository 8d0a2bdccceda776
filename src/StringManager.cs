/*
 * Turns every backslash in a string into a newline.
 */
using UnityEngine;

public class StringManager : MonoBehaviour {

	// ParseString 함수
	public static string ParseString(string _text) {
		return _text.Replace('\\', '\n');
	}
}
