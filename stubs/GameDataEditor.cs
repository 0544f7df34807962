// Stand-in for the GameDataEditor namespace that GameManager imports; nothing in it is called.
namespace GameDataEditor {}
