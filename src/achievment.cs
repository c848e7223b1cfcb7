/*
 * Marks fields; it holds no data of its own.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class achievment : Attribute
{
}
