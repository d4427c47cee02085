/*
 * Two dock kinds, Resource and Fuel, numbered implicitly from zero in that order.
 */
using UnityEngine;
public enum DockType { Resource, Fuel }
