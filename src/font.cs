/*
 * Gives the writer a sprite for each character it draws. The sprites are set one per field, and
 * makeLetterPairs gathers them into a character map that getLetterSprite reads, so makeLetterPairs
 * must run first. Space, A to Z, a to z and 0 to 9 are mapped, and any other character falls back
 * to the blank sprite.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "fonty", menuName = "ScriptableObjects/fontStuff", order = 1)]
public class font : ScriptableObject
{
    /// <summary>
    /// The blank sprite serves both for space and for any character without an entry.
    /// </summary>
    public Sprite noLetter;
    public Sprite upperA;
    public Sprite upperB;
    public Sprite upperC;
    public Sprite upperD;
    public Sprite upperE;
    public Sprite upperF;
    public Sprite upperG;
    public Sprite upperH;
    public Sprite upperI;
    public Sprite upperJ;
    public Sprite upperK;
    public Sprite upperL;
    public Sprite upperM;
    public Sprite upperN;
    public Sprite upperO;
    public Sprite upperP;
    public Sprite upperQ;
    public Sprite upperR;
    public Sprite upperS;
    public Sprite upperT;
    public Sprite upperU;
    public Sprite upperV;
    public Sprite upperW;
    public Sprite upperX;
    public Sprite upperY;
    public Sprite upperZ;
    public Sprite lowerA;
    public Sprite lowerB;
    public Sprite lowerC;
    public Sprite lowerD;
    public Sprite lowerE;
    public Sprite lowerF;
    public Sprite lowerG;
    public Sprite lowerH;
    public Sprite lowerI;
    public Sprite lowerJ;
    public Sprite lowerK;
    public Sprite lowerL;
    public Sprite lowerM;
    public Sprite lowerN;
    public Sprite lowerO;
    public Sprite lowerP;
    public Sprite lowerQ;
    public Sprite lowerR;
    public Sprite lowerS;
    public Sprite lowerT;
    public Sprite lowerU;
    public Sprite lowerV;
    public Sprite lowerW;
    public Sprite lowerX;
    public Sprite lowerY;
    public Sprite lowerZ;
    public Sprite number0;
    public Sprite number1;
    public Sprite number2;
    public Sprite number3;
    public Sprite number4;
    public Sprite number5;
    public Sprite number6;
    public Sprite number7;
    public Sprite number8;
    public Sprite number9;

    /// <summary>
    /// Filled only by makeLetterPairs and null until then; getLetterSprite needs it built, since
    /// calling ContainsKey on a null map throws.
    /// </summary>
    public Dictionary<char, Sprite> letterPairs;

    public void makeLetterPairs()
    {
        // Built in a local map and assigned at the end, so a rebuild replaces the whole map at
        // once.
        Dictionary<char, Sprite> newPairs = new Dictionary<char, Sprite>();
        // Add throws on a repeated key, so each character may appear only once; these 63 keys are
        // all distinct.
        newPairs.Add(' ', noLetter);
        // An unassigned sprite field still gets its entry, mapped to null, so getLetterSprite
        // returns null for it rather than the blank.
        newPairs.Add('A', upperA);
        newPairs.Add('B', upperB);
        newPairs.Add('C', upperC);
        newPairs.Add('D', upperD);
        newPairs.Add('E', upperE);
        newPairs.Add('F', upperF);
        newPairs.Add('G', upperG);
        newPairs.Add('H', upperH);
        newPairs.Add('I', upperI);
        newPairs.Add('J', upperJ);
        newPairs.Add('K', upperK);
        newPairs.Add('L', upperL);
        newPairs.Add('M', upperM);
        newPairs.Add('N', upperN);
        newPairs.Add('O', upperO);
        newPairs.Add('P', upperP);
        newPairs.Add('Q', upperQ);
        newPairs.Add('R', upperR);
        newPairs.Add('S', upperS);
        newPairs.Add('T', upperT);
        newPairs.Add('U', upperU);
        newPairs.Add('V', upperV);
        newPairs.Add('W', upperW);
        newPairs.Add('X', upperX);
        newPairs.Add('Y', upperY);
        newPairs.Add('Z', upperZ);
        // Lower case has its own entries, so lookups are case-sensitive.
        newPairs.Add('a', lowerA);
        newPairs.Add('b', lowerB);
        newPairs.Add('c', lowerC);
        newPairs.Add('d', lowerD);
        newPairs.Add('e', lowerE);
        newPairs.Add('f', lowerF);
        newPairs.Add('g', lowerG);
        newPairs.Add('h', lowerH);
        newPairs.Add('i', lowerI);
        newPairs.Add('j', lowerJ);
        newPairs.Add('k', lowerK);
        newPairs.Add('l', lowerL);
        newPairs.Add('m', lowerM);
        newPairs.Add('n', lowerN);
        newPairs.Add('o', lowerO);
        newPairs.Add('p', lowerP);
        newPairs.Add('q', lowerQ);
        newPairs.Add('r', lowerR);
        newPairs.Add('s', lowerS);
        newPairs.Add('t', lowerT);
        newPairs.Add('u', lowerU);
        newPairs.Add('v', lowerV);
        newPairs.Add('w', lowerW);
        newPairs.Add('x', lowerX);
        newPairs.Add('y', lowerY);
        newPairs.Add('z', lowerZ);
        newPairs.Add('0', number0);
        newPairs.Add('1', number1);
        newPairs.Add('2', number2);
        newPairs.Add('3', number3);
        newPairs.Add('4', number4);
        newPairs.Add('5', number5);
        newPairs.Add('6', number6);
        newPairs.Add('7', number7);
        newPairs.Add('8', number8);
        newPairs.Add('9', number9);

        letterPairs = newPairs;
    }

    void Update()
    {
        
    }

    public Sprite getLetterSprite(char inLetter)
    {
        // Characters outside the map, such as punctuation, get the blank sprite; '!' draws the
        // same as a space.
        if (!letterPairs.ContainsKey(inLetter))
        {
            return noLetter;
        }
        return letterPairs[inLetter];
    }
}
