/*
 * Serializable integer 2D vector with value equality, addition, subtraction and a rounding
 * conversion from Unity's Vector2.
 */
using UnityEngine;

[System.Serializable]
public struct Vector2INT
{
    public int x;
    public int y;

    public Vector2INT(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2 ToVector2()
    {
        return new Vector2(x, y);
    }

    public override bool Equals(object obj)
    {
        if (!(obj is Vector2INT))
            return false;

        var other = (Vector2INT)obj;

        return x == other.x && y == other.y;
    }

    public override int GetHashCode()
    {
        // Shifting y before the XOR keeps swapped pairs apart: (1,2) hashes to 1^8=9, while (2,1)
        // hashes to 2^4=6.
        return x.GetHashCode() ^ (y.GetHashCode() << 2);
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }

    public static Vector2INT operator +(Vector2INT a, Vector2INT b)
    {
        return new Vector2INT(a.x + b.x, a.y + b.y);
    }

    public static Vector2INT operator -(Vector2INT a, Vector2INT b)
    {
        return new Vector2INT(a.x - b.x, a.y - b.y);
    }

    public static bool operator ==(Vector2INT a, Vector2INT b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Vector2INT a, Vector2INT b)
    {
        return !(a == b);
    }

    public static explicit operator Vector2INT(Vector2 v)
    {
        // Mathf.RoundToInt rounds halves to the even neighbour, so (2.5, -1.5) becomes (2, -2).
        return new Vector2INT(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));
    }
}
