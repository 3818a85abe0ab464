/*
 * Three serializable grades, Easy through Hard, with default values 0 to 2.
 */
using System;


[Serializable]
public enum ModeDegree {
    Easy,
    Normal,
    Hard
}
