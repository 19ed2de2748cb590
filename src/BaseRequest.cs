/*
 * Abstract base for requests that each build their own Unity WWWForm.
 */
using UnityEngine;
using System.Security.Cryptography;


public abstract class BaseRequest
{
	public abstract WWWForm GetWWWForm();
}
