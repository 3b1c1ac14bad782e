// Namespaces that some files import (GUIController, GamePlayObjectsGenerator, ScoreController and
// the org.unixtimestamp users) without using anything from them; declared empty so the imports resolve.
namespace Mimelix { }
namespace Assets._My_.Scripts { }
namespace System.Rokitt.Templater { }
namespace org.unixtimestamp { }
