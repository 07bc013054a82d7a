/*
 * Holds one private string constant, which nothing outside can read.
 */
using UnityEngine;

public static class Translates {
    private const string NEW_GAME = "New Game";
}
