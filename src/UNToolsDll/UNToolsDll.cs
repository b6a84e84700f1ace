/*
 * The tools namespace BallMove imports; none of its types are used.
 */
namespace UNToolsDll {
}
