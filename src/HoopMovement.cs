/*
 * Turns the code string into hoop positions one digit at a time, casting each digit to Position;
 * GetPattern re-decodes on every call, and a non-digit character throws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class HoopMovement
{
    public string key;
    public string code;
    private List<Position> _pattern = new List<Position>();

    private void Decode()
    {
        _pattern.Clear();
        foreach(char digit in code.ToCharArray())
        {
            _pattern.Add((Position)(int.Parse(digit.ToString())));
        }
    }

    public List<Position> GetPattern()
    {
        Decode();
        return _pattern;
    }
}
