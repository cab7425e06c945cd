/*
 * Names the instrument-list slots by position; casting a value to int gives the InstrumentHelper
 * index.
 */
using UnityEngine;

public enum Instruments { beatboxPau, beatboxAa, beatboxHihat, beatboxKick, beatboxSnare, beatboxEmu, BassKick, BeatBoxTou }
