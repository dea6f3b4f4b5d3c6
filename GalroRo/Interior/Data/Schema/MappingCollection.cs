/*
 * Keeps an ordered list of Mapping entries that pair a source name and ordinal with an optional
 * destination, keyed by source name without regard to case. Adding a name already present replaces
 * that entry in place and keeps its position, so names stay unique. BuildMappingArray turns the
 * entries into a lookup from source ordinal to destination ordinal. AddFromDataTable fills the
 * list from a table's columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
namespace GalroRo.Interior.Data.Schema
{
    public class MappingCollection
    {
        private List<Mapping> m_lstEntries = new List<Mapping>();
        public MappingCollection()
        {
        }
        public int Count
        {
            get
            {
                return m_lstEntries.Count;
            }
        }
        public Mapping this[int index]
        {
            get
            {
                return m_lstEntries[index];
            }
            set
            {
                m_lstEntries[index] = value;
            }
        }
        /// <summary>
        /// Returns null instead of throwing when no entry has the name.
        /// </summary>
        public Mapping this[string strName]
        {
            get
            {
                int index = FindByName(strName);
                if (index != -1)
                {
                    return m_lstEntries[index];
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Each overload returns the position the mapping ended up at, which is the old position
        /// when the name was already present.
        /// </summary>
        public int Add(string strName, int nOrdinal)
        {
            return Add(new Mapping(strName, nOrdinal));
        }
        public int Add(string strName, int nOrdinal, bool bRequired)
        {
            return Add(new Mapping(strName, nOrdinal, bRequired));
        }
        public int Add(string strName, int nOrdinal, bool bRequired, int nDefault)
        {
            return Add(new Mapping(strName, nOrdinal, bRequired, nDefault));
        }
        public void Remove(string strName)
        {
            int index = FindByName(strName);
            if (index != -1)
            {
                m_lstEntries.RemoveAt(index);
            }
        }
        public void Remove(Mapping value)
        {
            m_lstEntries.Remove(value);
        }
        public void RemoveAt(int index)
        {
            m_lstEntries.RemoveAt(index);
        }
        public bool Contains(Mapping value)
        {
            return m_lstEntries.Contains(value);
        }
        public int IndexOf(string strName)
        {
            for (int i1 = 0; i1 < m_lstEntries.Count; i1++)
            {
                // Unlike the name indexer, Remove and ResolveName, this compares with case, so
                // IndexOf("ID") misses an entry named Id that the indexer finds.
                if (string.Compare(m_lstEntries[i1].Source.Name, strName) == 0)
                {
                    return i1;
                }
            }
            return -1;
        }
        public void Clear()
        {
            m_lstEntries.Clear();
        }
        public void AddFromDataTable(DataTable dtSource)
        {
            foreach (DataColumn schemaCol in dtSource.Columns)
            {
                Add(schemaCol.ColumnName, schemaCol.Ordinal);
            }
        }
        /// <summary>
        /// The array length is the largest source ordinal plus one. A slot gets the destination's
        /// ordinal when its mapping has a destination and -1 when it has none, and ordinals no
        /// entry uses keep 0. For source ordinals 0 and 3, mapped to 2 and to nothing, the result
        /// is [2, 0, 0, -1]. An empty collection gives a one-slot array.
        /// </summary>
        public int[] BuildMappingArray()
        {
            int[] arrOut = null;
            int nLength = 0;
            Mapping mapEntry;
            for (int i1 = 0; i1 < m_lstEntries.Count; i1++)
            {
                mapEntry = m_lstEntries[i1];
                if (mapEntry.Source.Ordinal > nLength)
                {
                    nLength = mapEntry.Source.Ordinal;
                }
            }
            arrOut = new int[nLength + 1];
            for (int i1 = 0; i1 < m_lstEntries.Count; i1++)
            {
                mapEntry = m_lstEntries[i1];
                if (mapEntry.Destination != null)
                {
                    arrOut[mapEntry.Source.Ordinal] = mapEntry.Destination.Ordinal;
                }
                else
                {
                    arrOut[mapEntry.Source.Ordinal] = -1;
                }
            }
            return arrOut;
        }
        /// <summary>
        /// Returns the entry's position in this list, not its source ordinal, or intDefault when no
        /// name matches.
        /// </summary>
        public int ResolveName(string strName, int intDefault)
        {
            int nIndex = FindByName(strName);
            if (nIndex != -1)
            {
                return nIndex;
            }
            else
                return intDefault;
        }
        public IEnumerator GetEnumerator()
        {
            return m_lstEntries.GetEnumerator();
        }
        /// <summary>
        /// FindByName runs before the list changes, so a mapping with the same name overwrites the
        /// old one at its index.
        /// </summary>
        private int Add(Mapping value)
        {
            int nIndex = FindByName(value.Source.Name);
            if (nIndex == -1)
            {
                nIndex = m_lstEntries.Count;
                m_lstEntries.Add(value);
            }
            else
            {
                m_lstEntries[nIndex] = value;
            }
            return nIndex;
        }
        private int FindByName(string strName)
        {
            for (int i1 = 0; i1 < m_lstEntries.Count; i1++)
            {
                if (string.Compare(strName, this[i1].Source.Name, true) == 0)
                {
                    return i1;
                }
            }
            return -1;
        }
    }
}
