// Stand-in for Prime31's P31RestKit namespace (Prime31 library): General.cs imports it and uses nothing from it.
namespace P31RestKit
{
}
