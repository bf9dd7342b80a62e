/*
 * Serializable pair holding a login's email address and character name.
 */
using System;

[System.Serializable]
public class LoginInfo
{
    public string Email;
    public string CharacterName;
}
