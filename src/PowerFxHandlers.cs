// A power particle reached its target; starValue: its share of the power.
internal delegate void ParticleCollapseHandler(float starValue);

// A particle (or a link) finished an action: spawn, connect, start...
internal delegate void ParticleSpawnHandler();
