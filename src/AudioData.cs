/*
 * Holds a list of AudioSource components, which starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioData {

	public List<AudioSource> sources = new List<AudioSource>();
}
