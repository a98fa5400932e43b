global using CalriZa;
