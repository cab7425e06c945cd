/*
 * Builds Song objects (sample, random, or empty with chosen instruments) from the tagged
 * InstrumentHelper's list, and converts songs to and from flat int arrays. A song becomes each
 * track's fixed 146-int matrix, joined by SONGTRACK_DELIMETER. ParseSong splits on that value and
 * rebuilds each track, mapping stored instrument ids back to list positions. Matrix layout: index
 * 0 is a style flag, 1 to 8 hold instrument ids (-1 for empty), 9 the step count, 10 to 17 one
 * base note per track, then 16 cells per track starting at 18.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SongCreator
{

    /// <summary>
    /// Separator placed between track matrices in MakeSongArray output; ParseSong splits on it.
    /// </summary>
    public static readonly int SONGTRACK_DELIMETER = -999;

    public static Song SampleSong()
    {
		GameObject soundController = GameObject.FindGameObjectWithTag("InstrumentHelper");

        Song sampleSong = new Song();
		sampleSong.sampleSong(soundController.GetComponent<InstrumentHelper>().instruments[0]);
        return sampleSong;
    }

	public static Song RandomSampleSong()
	{
		Song sampleSong = new Song();
		sampleSong.RandomSampleSong(GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().instruments[0]);
		return sampleSong;
	}

	internal static Song SampleSong( Instruments[] instruments)
	{
		Song sampleSong = new Song ();

		for (int i = 0; i < instruments.Length; i++)
		{
			SongTrack myTrack = new SongTrack();
			// Each enum entry becomes its own single-instrument track filled with a random
			// pattern.
			myTrack.RandomSampleSongTrack( GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().instruments[ (int) instruments[i]]  );
			sampleSong.AddSongTrack( myTrack);
		}

		return sampleSong;
	}

    public static Song EmptySong(int tracks, int length, Notes basenote, int octave)
    {
        Song newSongt = new Song();

        // Fixed list indices 2 to 5 form the drum kit, which becomes the first track; e.g. tracks
        // = 2 then adds instruments 0 and 1, for three tracks in total.
        int[] drumIDs = {2,3,4,5};

        Instrument[] drumSet = GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().GetInstrumentSet(drumIDs);

        newSongt.NewSongtrack(length, basenote, drumSet, octave);

        for (int i = 0; i < tracks; i++)
        {
            // Melodic tracks take list positions 0 to tracks-1 regardless of instrument type.
            newSongt.NewSongtrack(length, basenote, GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().instruments[i], octave);
        }

        return newSongt;
    }

    public static Song EmptySong(Instruments[] instrumentSet, int length, Notes basenote, int octave)
    {
        InstrumentHelper instumentKit = GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>();

        Song newSongt = new Song();
        List<Instrument> drumSet = new List<Instrument>();
        List<Instrument> trackSet = new List<Instrument>();
        // Splits the chosen instruments so all percussion shares one track and each other
        // instrument gets its own.
        for (int i = 0; i < instrumentSet.Length; i++)
        {
            Instrument inst = instumentKit.instruments[(int) instrumentSet[i]];
            if (inst.type == Instrument.InstrumentType.Percussion)
            {
                drumSet.Add(inst);
            }
            else
            {
                trackSet.Add(inst);
            }
        }
        // The drum track is always created first with octave 0, even when drumSet is empty.
        newSongt.NewSongtrack(length, basenote, drumSet.ToArray(), 0);

        for (int i = 0; i < trackSet.Count; i++)
        {
            newSongt.NewSongtrack(length, basenote, trackSet[i], octave);
        }
        return newSongt;
    }

	public static Song EmptySong(Instrument[] instrumentSet, int length, Notes basenote, int octave)
	{
		InstrumentHelper instumentKit = GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>();

		Song newSongt = new Song();
		List<Instrument> drumSet = new List<Instrument>();
		List<Instrument> trackSet = new List<Instrument>();
		for (int i = 0; i < instrumentSet.Length; i++)
		{
			Instrument inst = instrumentSet[i];
			if (inst.type == Instrument.InstrumentType.Percussion)
			{
				drumSet.Add(inst);
			}
			else
			{
				trackSet.Add(inst);
			}
		}
		newSongt.NewSongtrack(length, basenote, drumSet.ToArray(), 0);

		for (int i = 0; i < trackSet.Count; i++)
		{
			newSongt.NewSongtrack(length, basenote, trackSet[i], octave);
		}
		return newSongt;
	}

    public static int[] MakeSongArray(Song song)
    {
        List<int> allSongtracks = new List<int>();

        for(int i = 0; i < song.songtracks.Count; i++)
        {
            int[] songtrackMatrix = MakeSongTrackMatrix(song.songtracks[i]);

            for(int o=0; o < songtrackMatrix.Length; o++)
            {
                allSongtracks.Add(songtrackMatrix[o]);
            }

            // The delimiter goes only between tracks, e.g. three tracks give 146+1+146+1+146 = 440
            // ints.
            if(i < song.songtracks.Count - 1)
            {
                allSongtracks.Add(SONGTRACK_DELIMETER);
            }
        }

        return allSongtracks.ToArray();
    }

    public static Song ParseSong(int[] array)
    {
        Song newSong = new Song();
        List<int> songtrackArray = new List<int>();

        for (int i=0; i < array.Length; i++)
        {
            if (array[i] == SONGTRACK_DELIMETER)
            {
                // Each delimiter closes the track collected so far and starts a fresh buffer.
                newSong.AddSongTrack(ParseSongTrack(songtrackArray.ToArray()));
                songtrackArray = new List<int>();
            }
            else
            {
                songtrackArray.Add(array[i]);
            }
        }

        // The last track has no trailing delimiter, so it is added after the loop.
        newSong.AddSongTrack(ParseSongTrack(songtrackArray.ToArray()));
        return newSong;
    }

    public static SongTrack ParseSongTrack(int[] array)
    {
        SongTrack newSongtrack = new SongTrack();

        Debug.Log(array.Length);

        //Первый бит обьявляет tenori или не tenori на двух где значение 0 - не tenori стиля, значение 1 - tenori стиля
        if (array[0] == 0)
        {
            //Определяем интрументы
            for (int i = 1; i < 9; i++)
            {
                // -1 marks an empty instrument slot and adds no track, so track order follows the
                // non-empty slots.
                if (array[i] == -1)
                {
                }
                else
                {
                    // Every track gets the step count stored at index 9.
                    newSongtrack.AddTrack(GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().instruments[array[i]], array[9]);
                }
            }

            //Высоты тонов
            for (int i = 0; i < newSongtrack.tracks.Count; i++)
            {
                // Track i reads its base note from index 10+i and applies it with the fixed
                // arguments 1.0 and 0.
                newSongtrack.tracks[i].setNotes( (Notes) array[i + 10], 1.0f , 0);
            }

            //Активные ячейки
            for (int i = 0; i < newSongtrack.tracks.Count; i++)
            {
                for (int o = 0; o < newSongtrack.tracks[i].notes.Length; o++)
                {
                    // Cells for track i start at 18+16*i, e.g. track 2, step 5 is index 55; values
                    // other than 0 or 1 leave the cell unchanged.
                    if (array[18 + (i*16) + o] == 1)
                    {
                        newSongtrack.tracks[i].notes[o].setActive(true);
                    }
					if (array[18 + (i*16) + o] == 0)
					{
						newSongtrack.tracks[i].notes[o].setActive(false);
					}
                }
            }


        }

        return newSongtrack;
    }

    public static int[] MakeSongTrackMatrix(SongTrack st)
    {
        //первый бит обьявляет tenori или не tenori, 0 - не tenori стиля
        int[] array = new int[146];
        // Only the flag-0 layout is written, and ParseSongTrack returns an empty track for any
        // other flag.
        array[0] = 0;

        //-1 значит нету инструмента
        for (int i = 1; i < 9; i++)
        {
            array[i] = -1;
        }

        //Записываем все инструменты
        for (int i = 0; i < st.tracks.Count; i++)
        {
            // Stores the instrument id, which equals its InstrumentHelper list position, so
            // parsing can index the list directly.
            array[1+i] = st.tracks[i].instrument.id;
        }
        //Количество шагов
        array[9] = st.tracks.Count > 0 ? st.tracks[0].notes.Length : 0;

        //Высоты тонов
        for (int i = 0; i < st.tracks.Count; i++)
        {
            // Only the first cell's note is saved as the track's pitch.
            array[10+i] = (int) st.tracks[i].notes[0].note;
        }

        //Активные ячейки
        for (int i=0; i<st.tracks.Count ; i++)
        {
            for (int o=0; o<st.tracks[i].notes.Length; o++)
            {
                if(st.tracks[i].notes[o].isActive())
                {
                    // Uses the same 18+16*i+o indexing that ParseSongTrack reads back.
                    array[18 + (i * 16) + o] = 1;
                }
                else
                {
                    array[18 + (i * 16) + o] = 0;
                }
            }
        }

        return array;
    }
}
