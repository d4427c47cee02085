/*
 * Holds a pool of inactive, pre-built instances for each ResourceType and hands out free ones.
 * Start creates the empty lists. The first Update then reads the level's resource entries, loads
 * each type's prefab from the Resources folder, instantiates spawnQuantity copies and disables
 * them, recording their Value on the level entry and in lowestResource. Filling waits for that
 * first Update, by which time the Start methods of objects already in the scene have run.
 * GetResource returns the first pooled instance that is neither active nor spawning, or null when
 * none is free; the pools never grow after loading.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourcePool : MonoBehaviour {

	/// <summary>
	/// There is one list per ResourceType value, and each holds only instances of that type's
	/// prefab, pre-built in Update.
	/// </summary>
	private List<Resource> ilmenite;
	private List<Resource> magnetite;
	private List<Resource> pyrrhotite;
	private List<Resource> iron;
	private List<Resource> zinc;
	private List<Resource> copper;
	private List<Resource> tungsten;
	private List<Resource> vanadium;
	private List<Resource> titanium;
	private List<Resource> uranium;
	private List<Resource> zirconium;
	private List<Resource> silver;
	private List<Resource> hafnium;
	private List<Resource> palladium;
	private List<Resource> iridium;
	private List<Resource> herculinium;
	private List<Resource> gold;
	private List<Resource> platinum;
	private List<Resource> bloodstone;
	private List<Resource> malachite;
	private List<Resource> greenstone;
	private List<Resource> quartz;
	private List<Resource> flurospar;
	private List<Resource> beryl;
	private List<Resource> amethyst;
	private List<Resource> emerald;
	private List<Resource> topaz;
	private List<Resource> onyx;
	private List<Resource> sapphire;
	private List<Resource> ruby;
	private List<Resource> garnet;
	private List<Resource> diamond;
	private List<Resource> scrap;
	private List<Resource> scrapone;
	private List<Resource> scraptwo;
	private List<Resource> scrapthree;
	private List<Resource> scrapfour;
	private List<Resource> scrapfive;
	private List<Resource> scrapsix;
	
	public static ResourcePool resourcepool;

	/// <summary>
	/// Set after the first Update so the pools are filled only once per component.
	/// </summary>
	private bool hasLoaded = false;
	/// <summary>
	/// The smallest Value among all loaded instances. It starts at int.MaxValue so the first
	/// instance always replaces it, and it stays there if no level entry spawns anything.
	/// </summary>
	public int lowestResource = int.MaxValue;

	void Start () 
	{
		// Only the first pool becomes the shared instance; a later one still builds its lists and
		// fills its own pools.
		if (resourcepool == null) 
		{
			resourcepool = this;
		}

		//generate list
		ilmenite = new List<Resource> ();
		magnetite = new List<Resource> ();
		pyrrhotite = new List<Resource> ();
		iron = new List<Resource> ();
		zinc = new List<Resource> ();
		copper = new List<Resource> ();
		tungsten = new List<Resource> ();
		vanadium = new List<Resource> ();
		titanium = new List<Resource> ();
		uranium = new List<Resource> ();
		zirconium = new List<Resource> ();
		silver = new List<Resource> ();
		hafnium = new List<Resource> ();
		palladium = new List<Resource> ();
		iridium = new List<Resource> ();
		herculinium = new List<Resource> ();
		gold = new List<Resource> ();
		platinum = new List<Resource> ();
		bloodstone = new List<Resource> ();
		malachite = new List<Resource> ();
		greenstone = new List<Resource> ();
		quartz = new List<Resource> ();
		flurospar = new List<Resource> ();
		beryl = new List<Resource> ();
		amethyst = new List<Resource> ();
		emerald = new List<Resource> ();
		topaz = new List<Resource> ();
		onyx = new List<Resource> ();
		sapphire = new List<Resource> ();
		ruby = new List<Resource> ();
		garnet = new List<Resource> ();
		diamond = new List<Resource> ();
		scrap = new List<Resource> ();
		scrapone = new List<Resource> ();
		scraptwo = new List<Resource> ();
		scrapthree = new List<Resource> ();
		scrapfour = new List<Resource> ();
		scrapfive = new List<Resource> ();
		scrapsix = new List<Resource> ();
	}

	void Update()
	{
		if (!hasLoaded) 
		{
			List<Resource> poolToUse = null;
			int spawnCount = 0;
			// Several entries with the same type append to the same list, so their quantities add
			// up.
			foreach (LevelResource lr in LevelController.levelcontroller.resources) 
			{
				spawnCount = lr.spawnQuantity;
				// Maps the entry's type to its list. The same switch appears in GetResource, so a
				// new ResourceType needs a field, a list in Start and a case in both switches.
				switch (lr.resourceType) 
				{
				case ResourceType.ilmenite:
					poolToUse = ilmenite;
					break;
				case ResourceType.magnetite:
					poolToUse = magnetite;
					break;
				case ResourceType.pyrrhotite:
					poolToUse = pyrrhotite;
					break;
				case ResourceType.iron:
					poolToUse = iron;
					break;
				case ResourceType.zinc:
					poolToUse = zinc;
					break;
				case ResourceType.copper:
					poolToUse = copper;
					break;
				case ResourceType.tungsten:
					poolToUse = tungsten;
					break;
				case ResourceType.vanadium:
					poolToUse = vanadium;
					break;
				case ResourceType.titanium:
					poolToUse = titanium;
					break;
				case ResourceType.uranium:
					poolToUse = uranium;
					break;
				case ResourceType.zirconium:
					poolToUse = zirconium;
					break;
				case ResourceType.silver:
					poolToUse = silver;
					break;
				case ResourceType.hafnium:
					poolToUse = hafnium;
					break;
				case ResourceType.palladium:
					poolToUse = palladium;
					break;
				case ResourceType.iridium:
					poolToUse = iridium;
					break;
				case ResourceType.herculinium:
					poolToUse = herculinium;
					break;
				case ResourceType.gold:
					poolToUse = gold;
					break;
				case ResourceType.platinum:
					poolToUse = platinum;
					break;
				case ResourceType.bloodstone:
					poolToUse = bloodstone;
					break;
				case ResourceType.malachite:
					poolToUse = malachite;
					break;
				case ResourceType.greenstone:
					poolToUse = greenstone;
					break;
				case ResourceType.quartz:
					poolToUse = quartz;
					break;
				case ResourceType.flurospar:
					poolToUse = flurospar;
					break;
				case ResourceType.beryl:
					poolToUse = beryl;
					break;
				case ResourceType.amethyst:
					poolToUse = amethyst;
					break;
				case ResourceType.emerald:
					poolToUse = emerald;
					break;
				case ResourceType.topaz:
					poolToUse = topaz;
					break;
				case ResourceType.onyx:
					poolToUse = onyx;
					break;
				case ResourceType.sapphire:
					poolToUse = sapphire;
					break;
				case ResourceType.ruby:
					poolToUse = ruby;
					break;
				case ResourceType.garnet:
					poolToUse = garnet;
					break;
				case ResourceType.diamond:
					poolToUse = diamond;
					break;
				case ResourceType.scrap:
					poolToUse = scrap;
					break;
				case ResourceType.scrapone:
					poolToUse = scrapone;
					break;
				case ResourceType.scraptwo:
					poolToUse = scraptwo;
					break;
				case ResourceType.scrapthree:
					poolToUse = scrapthree;
					break;
				case ResourceType.scrapfour:
					poolToUse = scrapfour;
					break;
				case ResourceType.scrapfive:
					poolToUse = scrapfive;
					break;
				case ResourceType.scrapsix:
					poolToUse = scrapsix;
					break;
				}

				GameObject loaded = null;

				for (int i = 0; i < spawnCount; ++i) 
				{
					// The prefab is loaded once per entry, on the first copy; with a spawnQuantity
					// of 0 nothing is loaded or created.
					if (loaded == null) 
					{
						// The path is the enum name under Resource/, so ResourceType.gold loads
						// "Resource/gold"; the prefab has to be named exactly like the enum value.
						loaded = (GameObject)Resources.Load ("Resource/" + System.Enum.GetName (typeof(ResourceType), lr.resourceType), typeof(GameObject));
					}
					// Instantiating an active prefab runs Awake and OnEnable at once, so the new
					// instance is registered with ResourceController until it is disabled below.
					GameObject go  = Instantiate (loaded);
					Resource r = go.GetComponent<Resource> ();
					// Tracks the cheapest resource across every type loaded for this level; for
					// example, values of 5, 12 and 3 leave 3.
					if (r.Value < lowestResource) 
					{
						lowestResource = r.Value;
					}
					// The level entry learns its resource's value; every copy comes from one
					// prefab, so each pass writes the same number.
					lr.resourceValue = r.Value;
					// Disabling fires OnDisable, which clears isActive and deregisters the
					// instance, leaving it free for GetResource.
					go.SetActive (false);
					poolToUse.Add (r);
				}
			}

			// This is set even when the level lists no resources, so an empty list leaves all
			// pools empty for good.
			hasLoaded = true;
		}
	}

	/// <summary>
	/// Before the first Update has filled the pools, this finds nothing.
	/// </summary>
	public Resource GetResource(ResourceType type)
	{
		List<Resource> resList = null;

		switch (type) 
		{
		case ResourceType.ilmenite:
			resList = ilmenite;
			break;
		case ResourceType.magnetite:
			resList = magnetite;
			break;
		case ResourceType.pyrrhotite:
			resList = pyrrhotite;
			break;
		case ResourceType.iron:
			resList = iron;
			break;
		case ResourceType.zinc:
			resList = zinc;
			break;
		case ResourceType.copper:
			resList = copper;
			break;
		case ResourceType.tungsten:
			resList = tungsten;
			break;
		case ResourceType.vanadium:
			resList = vanadium;
			break;
		case ResourceType.titanium:
			resList = titanium;
			break;
		case ResourceType.uranium:
			resList = uranium;
			break;
		case ResourceType.zirconium:
			resList = zirconium;
			break;
		case ResourceType.silver:
			resList = silver;
			break;
		case ResourceType.hafnium:
			resList = hafnium;
			break;
		case ResourceType.palladium:
			resList = palladium;
			break;
		case ResourceType.iridium:
			resList = iridium;
			break;
		case ResourceType.herculinium:
			resList = herculinium;
			break;
		case ResourceType.gold:
			resList = gold;
			break;
		case ResourceType.platinum:
			resList = platinum;
			break;
		case ResourceType.bloodstone:
			resList = bloodstone;
			break;
		case ResourceType.malachite:
			resList = malachite;
			break;
		case ResourceType.greenstone:
			resList = greenstone;
			break;
		case ResourceType.quartz:
			resList = quartz;
			break;
		case ResourceType.flurospar:
			resList = flurospar;
			break;
		case ResourceType.beryl:
			resList = beryl;
			break;
		case ResourceType.amethyst:
			resList = amethyst;
			break;
		case ResourceType.emerald:
			resList = emerald;
			break;
		case ResourceType.topaz:
			resList = topaz;
			break;
		case ResourceType.onyx:
			resList = onyx;
			break;
		case ResourceType.sapphire:
			resList = sapphire;
			break;
		case ResourceType.ruby:
			resList = ruby;
			break;
		case ResourceType.garnet:
			resList = garnet;
			break;
		case ResourceType.diamond:
			resList = diamond;
			break;
		case ResourceType.scrap:
			resList = scrap;
			break;
		case ResourceType.scrapone:
			resList = scrapone;
			break;
		case ResourceType.scraptwo:
			resList = scraptwo;
			break;
		case ResourceType.scrapthree:
			resList = scrapthree;
			break;
		case ResourceType.scrapfour:
			resList = scrapfour;
			break;
		case ResourceType.scrapfive:
			resList = scrapfive;
			break;
		case ResourceType.scrapsix:
			resList = scrapsix;
			break;
		}

		// A linear scan in which the first free match wins. An instance with isSpawning set is
		// skipped even while inactive, so setting that flag holds it out of reuse.
		for (int i = 0; i < resList.Count; ++i) 
		{
			if (!resList [i].isActive && !resList [i].isSpawning) 
			{
				return resList [i];
			}
		}

		// Null is returned when every instance is active or reserved, or when the pool is empty;
		// the pools are never grown to make room.
		return null;
	}

}
