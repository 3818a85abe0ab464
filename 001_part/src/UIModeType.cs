/*
 * Display modes 1 to 3, by which the game panel picks a score, minute-second or countdown layout.
 */
using System;

[Serializable]
public enum UIModeType {
    NormalShow = 1,
    TimeAdd = 2,
    TimeLimit = 3
}
