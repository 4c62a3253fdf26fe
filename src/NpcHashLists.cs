/*
 * ScriptableObject storing two serialized lists of name hash codes, one for the non-suicide NPC
 * set and one for the suicide set, and answering membership and count queries against the chosen
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcHashLists : ScriptableObject
{
    [SerializeField] private List<int> m_nonSuicideNpcHashList = new List<int>();
    [SerializeField] private List<int> m_suicideNpcHashList = new List<int>();

    public void SetNonSuicideObjects(GameObject[] npcs)
    {
        m_nonSuicideNpcHashList.Clear();
        for (int i = 0; i < npcs.Length; i++)
        {
            // Uses each object's own name; duplicates are kept, so two NPCs with the same name
            // count twice.
            m_nonSuicideNpcHashList.Add(npcs[i].name.GetHashCode());
        }
    }

    public void SetSuicideObjects(GameObject[] npcs)
    {
        m_suicideNpcHashList.Clear();
        for (int i = 0; i < npcs.Length; i++)
        {
            // Hashes the root object's name, so several objects under one root give a single
            // entry, and objects without an InteractiveSpokenDialog in their own hierarchy are
            // skipped.
            int hash = npcs[i].transform.root.gameObject.name.GetHashCode();

            if ((false == m_suicideNpcHashList.Contains(hash))
                && (null != npcs[i].GetComponentInChildren<InteractiveSpokenDialog>()))
            {
                m_suicideNpcHashList.Add(hash);
            }
        }
    }

    public bool IsNpcInList(int hash, bool suicide)
    {
        // The hash has to come from a name's GetHashCode to match the stored entries.
        return suicide ? m_suicideNpcHashList.Contains(hash) : m_nonSuicideNpcHashList.Contains(hash);
    }

    public int GetNpcCount(bool suicide)
    {
        return suicide ? m_suicideNpcHashList.Count : m_nonSuicideNpcHashList.Count;
    }
}
