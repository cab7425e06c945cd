/*
 * Twelve pitch names from A upward; SongCreator stores them as their int ordinal.
 */
using UnityEngine;

public enum Notes { A, ASH, H, C, CSH, D, DSH, E, F, FSH, G, GSH }
