/*
 * An exception type with no message or data of its own, built only through its parameterless
 * constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Assets.Scripts {
	class MusicParseException : Exception{
		public MusicParseException(): base(){}
	}
}
