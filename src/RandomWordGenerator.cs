/*
 * Makes up pronounceable words for the Renamer's random names: two or three syllables of a
 * consonant and a vowel, with a capital first letter. The letters are drawn from SystemFluff.r, so
 * the same system file always gets the same words.
 */
using System;

namespace SystemReport
{
    static class RandomWordGenerator
    {
        private const String CONSONANTS = "bcdfghjklmnprstvz";
        private const String VOWELS = "aeiou";

        public static String Word()
        {
            Random r = SystemFluff.r;
            int syllables = r.Next(2, 4);
            String word = "";
            for (int i = 0; i < syllables; i++)
            {
                word += CONSONANTS[r.Next(CONSONANTS.Length)];
                word += VOWELS[r.Next(VOWELS.Length)];
            }
            return char.ToUpper(word[0]) + word.Substring(1);
        }
    }
}
