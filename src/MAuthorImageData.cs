/*
 * Serializable pair of an image string and a user id.
 */
using System;

[Serializable]
public class MAuthorImageData
{
    public string img;
    public string UserId;
}
