/*
 * Stores a System.Type as strings so it survives Unity serialisation, and rebuilds the Type from
 * the assembly-qualified name the first time SystemType is read. Equality and hashing compare the
 * resolved Types, not the strings.
 */
using UnityEngine;
using System;

[Serializable]
public class SerializableSystemType
{
    [SerializeField] private string m_Name;
    [SerializeField] private string m_AssemblyQualifiedName;
    [SerializeField] private string m_AssemblyName;
    /// <summary>
    /// Not serialised, so it is null after deserialisation until SystemType resolves it.
    /// </summary>
    private Type m_SystemType;

    public SerializableSystemType(Type _SystemType)
    {
        m_SystemType = _SystemType;
        m_Name = _SystemType.Name;
        m_AssemblyQualifiedName = _SystemType.AssemblyQualifiedName;
        m_AssemblyName = _SystemType.Assembly.FullName;
    }

    public string Name { get { return m_Name; } }

    public string AssemblyQualifiedName { get { return m_AssemblyQualifiedName; } }

    public string AssemblyName { get { return m_AssemblyName; } }

    public Type SystemType
    {
        get
        {
            if (m_SystemType == null) GetSystemType();
            return m_SystemType;
        }
    }

    private void GetSystemType()
    {
        // Type.GetType returns null when the type cannot be found, for example after it has been
        // renamed.
        m_SystemType = Type.GetType(m_AssemblyQualifiedName);
    }

    public override bool Equals(object obj)
    {
        SerializableSystemType serializableSystemObject = obj as SerializableSystemType;
        if ((object)serializableSystemObject == null) return false;

        return Equals(serializableSystemObject);
    }

    public bool Equals(SerializableSystemType _Object)
    {
        return _Object.SystemType == SystemType;
    }

    public override int GetHashCode()
    {
        return SystemType == null ? 0 : SystemType.GetHashCode();
    }
    public static bool operator ==(SerializableSystemType a, SerializableSystemType b)
    {
        // The reference check comes first, so two nulls compare equal, and one null against a
        // non-null is false without calling Equals.
        if (ReferenceEquals(a, b)) return true;
        if ((object)a == null || (object)b == null) return false;
        return a.Equals(b);
    }

    public static bool operator !=(SerializableSystemType a, SerializableSystemType b)
    {
        return !(a == b);
    }
}
