/*
 * Declares a type with no members beyond what EmptyUpdatable provides.
 */
using UnityEngine;

public class Tutorial : EmptyUpdatable {


}
