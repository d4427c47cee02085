/*
 * Declares an interface with parameterless Save and Load methods for persistence.
 */
using UnityEngine;

public interface ISaveLoad {

	void Save();
	
	void Load();
}
