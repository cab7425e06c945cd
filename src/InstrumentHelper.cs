/*
 * Holds the scene's instrument list and numbers each entry by its list position at Start. It hands
 * out subsets either by explicit indices or by random draws of four percussion plus some melodic
 * instruments. SongCreator finds it by tag and indexes this list with those ids, so ids and list
 * order must stay in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstrumentHelper : MonoBehaviour
{

    public List<Instrument> instruments;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < instruments.Count; i++)
        {
            // The id equals the list index; SongCreator writes it into serialized track data and
            // later reads it back as an index into this same list.
            instruments[i].id = i;
        }
    }

    public Instrument[] GetInstrumentSet(int[] ids)
    {
        List<Instrument> myInstruments = new List<Instrument>();
        for (int i = 0; i < ids.Length; i++)
        {
            // Each id is used directly as a list index, so an out-of-range id throws, and a
            // repeated id yields the same instrument twice.
            myInstruments.Add(instruments[ids[i]]);
        }
        return myInstruments.ToArray();
    }

	public Instrument[] GetInstrumentSet(Instruments[] ids)
	{
		List<Instrument> myInstruments = new List<Instrument>();
		for(int i = 0; i < ids.Length; i++)
		{
			// Enum values are cast to their ordinal, e.g. Instruments.beatboxKick becomes 3, so
			// the enum order must match the list order.
			myInstruments.Add(instruments[(int) ids[i]]);
		}
		return myInstruments.ToArray();
	}

    public Instrument[] getRandomSet()
    {
        List<Instrument> myInstruments = new List<Instrument>();
        List<int> randomIds = new List<int>();
        int k = 0;
        // Draws at random until four distinct Percussion entries are found; with fewer than four
        // in the list this loop never ends.
        while (k < 4)
        {
            int a = UnityEngine.Random.Range(0, instruments.Count);
            if (!randomIds.Contains(a))
            {

                if (instruments[a].type == Instrument.InstrumentType.Percussion)
                {
                    randomIds.Add(a);
                    k++;
                }
            }
        }
        int j = 0;
        // Then three distinct Melodic entries follow, so the result is four percussion followed by
        // three melodic instruments.
        while (j < 3)
        {
            int a2 = UnityEngine.Random.Range(0, instruments.Count);
            if (!randomIds.Contains(a2))
            {
                if (instruments[a2].type == Instrument.InstrumentType.Melodic)
                {
                    randomIds.Add(a2);
                    j++;
                }
            }
        }
        for (int i = 0; i < randomIds.Count; i++)
        {
            myInstruments.Add(instruments[randomIds[i]]);
        }
        return myInstruments.ToArray();
    }

    public Instrument[] getRandomSet(int tracks)
    {
        List<Instrument> myInstruments = new List<Instrument>();
        List<int> randomIds = new List<int>();
        int k = 0;
        while (k < 4)
        {
            int a = UnityEngine.Random.Range(0, instruments.Count);
            if (!randomIds.Contains(a))
            {

                if (instruments[a].type == Instrument.InstrumentType.Percussion)
                {
                    randomIds.Add(a);
                    k++;
                }
            }
        }
        int j = 0;
        // Draws tracks-1 melodic instruments, e.g. tracks = 4 gives four percussion plus three
        // melodic; with tracks of 1 or less none are added.
        while (j < tracks-1)
        {
            int a2 = UnityEngine.Random.Range(0, instruments.Count);
            if (!randomIds.Contains(a2))
            {
                if (instruments[a2].type == Instrument.InstrumentType.Melodic)
                {
                    randomIds.Add(a2);
                    j++;
                }
            }
        }
        for (int i = 0; i < randomIds.Count; i++)
        {
            myInstruments.Add(instruments[randomIds[i]]);
        }
        return myInstruments.ToArray();
    }
    
}
