/*
 * Passed to each Action's Execute; it carries no data of its own.
 */
using UnityEngine;

public class Context
{
};
